/*
 * Plays a rewarded video and, when it finishes, adds RewardCredits to the stored Credits total and
 * shows a popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class VideoAd_For_ExtraCredits : MonoBehaviour {

	public int RewardCredits;

	public GameObject Popup;

	public GameObject BlackSpecial;


	void Start () {

		BlackSpecial = FindObjectOfType<Loading_Manager> ().BlackVideoAd;

	}

	public void ShowVideoAd()
	{
		Ad.Hide_Banner ();


		if (Advertisement.IsReady ())
		{
			BlackSpecial.SetActive (true);

			var options = new ShowOptions { resultCallback = OnVideoFinished };
			Advertisement.Show ("rewardedVideo", options);
		}
		else
		{
			if (Ad.isRewardedVideoRequested) 
			{
				Ad.Show_AdMobRewardedVideo ("Credits");  
			}
		}

	}

	void OnVideoFinished (ShowResult result) 
	{
		BlackSpecial.SetActive (false);

		// The banner returns after any result, not only a finished one.
		Ad.Show_Banner ();

		if (result == ShowResult.Finished) 
		{
			GiveReward_ExtraCredits ();
		}
	}


	public void GiveReward_ExtraCredits()
	{
		// A missing key counts as 0, so with RewardCredits 50 a new player ends at 50.
		PlayerPrefs.SetInt ("Credits", PlayerPrefs.GetInt ("Credits", 0) + RewardCredits);

		PlayerPrefs.Save ();

		Popup.SetActive (true);
	}
	
}

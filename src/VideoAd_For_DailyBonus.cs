/*
 * Plays a rewarded video and doubles the daily reward only when playback finishes; skipped or
 * failed videos just remove the black overlay.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class VideoAd_For_DailyBonus : MonoBehaviour {

	public DailyRewardManager DRM;

	public GameObject BlackSpecial;


	void Start () {

		// The overlay comes from Loading_Manager in Start, so ShowVideoAd needs Start to have run
		// first.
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
				Ad.Show_AdMobRewardedVideo ("DailyBonus");  
			}
		}
	}

	void OnVideoFinished (ShowResult result) 
	{
		BlackSpecial.SetActive (false);

		if (result == ShowResult.Finished) 
		{
			GiveReward_DoubleReward ();
		}
	}


	public void GiveReward_DoubleReward()
	{
		DRM.OnRewardDoubled ();
	}
	
}

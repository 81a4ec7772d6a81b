/*
 * Plays a rewarded video and, only when it finishes, grants three extra shots through UI_Manager
 * and shows a popup; a black overlay covers the video.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class VideoAd_For_ExtraShots : MonoBehaviour {

	public UI_Manager UM;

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
			// Fallback when no video is ready: Ad shows its own rewarded video only if one was
			// requested.
			if (Ad.isRewardedVideoRequested) 
			{
				Ad.Show_AdMobRewardedVideo ("Shots");  
			}
		}
	}

	void OnVideoFinished (ShowResult result) 
	{
		BlackSpecial.SetActive (false);

		if (result == ShowResult.Finished) 
		{
			GiveReward_ExtraShots ();
		}
	}


	public void GiveReward_ExtraShots()
	{
		UM.Shots_Left += 3;
		Popup.SetActive (true);
	}
	
}

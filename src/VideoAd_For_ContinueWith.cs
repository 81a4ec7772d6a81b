/*
 * Plays a rewarded video and lets the player continue after failing a level only when playback
 * finishes; a black overlay covers the screen meanwhile.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class VideoAd_For_ContinueWith : MonoBehaviour {

	public UI_Manager UM;

	public GameObject BlackSpecial;


	void Start () {

		BlackSpecial = FindObjectOfType<Loading_Manager> ().BlackVideoAd;
		
	}
		
	public void ShowVideoAd()
	{
		Ad.Hide_Banner ();

		// Without a ready video, falls back to Ad's own rewarded video if one was requested,
		// passing a label.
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
				Ad.Show_AdMobRewardedVideo ("Continue_After_Fail");  
			}
		}
	}

	void OnVideoFinished (ShowResult result) 
	{
		BlackSpecial.SetActive (false);

		if (result == ShowResult.Finished) 
		{
			GiveReward_ContinueWith ();
		}
	}


	public void GiveReward_ContinueWith()
	{
		UM.Continue_From_Level_Fail ();
	}
		
}

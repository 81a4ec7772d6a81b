using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives in the splash scene and is kept across loads: loads scenes behind a loading cover, counts
/// wins and losses for the ads between levels, and shows the skippable video.
/// </summary>
public class Loading_Manager : MonoBehaviour {

	public GameObject BlackVideoAd;
	public GameObject LoadingScreen;

	public int CurrentTotalPlayWin;
	public int CurrentTotalPlayLose;
	public int TargetTotalPlayWin;
	public int TotalPlayWin1 = 2;
	public int TotalPlayWin2 = 3;
	public int TotalPlayLose = 3;

	public enum Ad_Type {Interstitial, VideoSkipable};
	public Ad_Type AdType;

	int Level_To_Load;

	void Start () {
		BlackVideoAd.SetActive (false);
		LoadingScreen.SetActive (false);
		TargetTotalPlayWin = TotalPlayWin1;
	}

	/// <summary>
	/// With Is_Gameplay, Level is the scene before the gameplay scene to load.
	/// </summary>
	public void Load_Level (int Level, float Delay, bool Is_Gameplay, bool Show_Loading) {
		if (Is_Gameplay) {
			Level_To_Load = Level + 1;
		} else {
			Level_To_Load = Level;
		}
		LoadingScreen.SetActive (Show_Loading);
		Invoke ("Load_Now", Delay);
	}

	void Load_Now () {
		StartCoroutine (Load_Async ());
	}

	IEnumerator Load_Async () {
		AsyncOperation async = SceneManager.LoadSceneAsync (Level_To_Load);
		while (!async.isDone) {
			yield return null;
		}
		LoadingScreen.SetActive (false);
	}

	public void Show_Skippable_Video_Ad () {
		if (Advertisement.IsReady ("video")) {
			BlackVideoAd.SetActive (true);
			var options = new ShowOptions { resultCallback = OnSkippableVideoFinished };
			Advertisement.Show ("video", options);
		} else {
			FindObjectOfType<UI_Manager> ().OnAdClosed ();
		}
	}

	void OnSkippableVideoFinished (ShowResult result) {
		BlackVideoAd.SetActive (false);
		FindObjectOfType<UI_Manager> ().OnAdClosed ();
	}
}

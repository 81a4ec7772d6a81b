using UnityEngine;

public class Extra_Tracking : MonoBehaviour {

	//Used to get how many videos the player has watched for a specific level during Walkthrough
	//or during a level
	public int Selected_Level;
	public int Video_Count;

	// Use this for initialization
	void Start () {
		Video_Count = 0;
		Selected_Level = PlayerPrefs.GetInt ("Selected_Level", 1);
	}

	//=============== VIDEO TRACKING ==================
	public void Video_Count_Increase () {
		AnalyticsManager.LogEvent_GA ("RewardedVideo", "Level_ExtraShots", Selected_Level);
		Video_Count++;
	}

	public void OnSkipping_Walkthrough () {
		AnalyticsManager.LogEvent_GA ("Walkthrough", "Skip", Selected_Level);
	} //OnSkipping_Walkthrough

	//On Successfully completing the level
	public void OnCompleting () {
		// The 0.3 s delay lets a video completion that arrives at the same moment be counted
		// before it is sent.
		Invoke ("Send_Counts_Success", 0.3f);
	}

	void Send_Counts_Success () {
		AnalyticsManager.LogEvent_GA ("VideoAds_LevelComplete", "Level_" + Selected_Level, Video_Count);
	}

	//On failing the level
	public void OnFailing () {
		Invoke ("Send_Counts_Fail", 0.3f);
	}

	void Send_Counts_Fail () {
		AnalyticsManager.LogEvent_GA ("VideoAds_LevelFail", "Level_" + Selected_Level, Video_Count);
	}
}

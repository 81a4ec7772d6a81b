/*
 * Runs the in-game screens of a level: it toggles the pause, fail, completion and control-choice
 * panels, counts shots or elapsed time in Update, and on completion awards credits, stores best
 * scores and progress in PlayerPrefs and shows the result panel through timed Invokes. Every
 * navigation button records itself in ButtonClicked and then goes through CountAd_AndDecide, which
 * bumps win or loss counters on the Loading_Manager and either shows an ad or calls OnAdClosed at
 * once. OnAdClosed restores Time.timeScale and loads the target scene, so ButtonClicked must be
 * set before the ad decision runs. ScreenType records which panel is open; it picks the analytics
 * labels and decides whether a navigation counts as a win or a loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_Manager : MonoBehaviour {

	public GameObject Panel_Pause;
	public GameObject Panel_In_Game_UI;
	public GameObject Panel_Level_Failed;
	public GameObject Panel_Level_Completed;
	public GameObject Panel_Gizmos;

	public Text T_Level_Failed;
	public Text T_Level_Completed;

	/// <summary>
	/// Credits for a first clear of this level; set in Load_Level_Details from the level number,
	/// with Half_Credits used for replays.
	/// </summary>
	[HideInInspector]
	public int Full_Credits;
	[HideInInspector]
	public int Half_Credits;

	/// <summary>
	/// Credits from the latest completion: Full_Credits on a first clear, Half_Credits on a replay.
	/// </summary>
	private int Level_Credits;

	public Text T_Total_Credits;
	public Text T_Level_Credits;

	[HideInInspector]
	private int Total_Credits;

	public Camera_Rotation CR;
	public Transform Cam_Parent;

	/// <summary>
	/// Shot allowance read from LD.Max_Hits; Shots_Left starts at this value and
	/// Continue_From_Level_Fail adds three more.
	/// </summary>
	private int Max_Shots;
	public Text T_Shots_Left;

	[HideInInspector]
	public int Shots_Left;

	[HideInInspector]
	public Level_Details LD;

	[HideInInspector]
	public int Selected_Level;


	public Extra_Tracking ET;
	public GameObject Button_Next;
	public GameObject prompt_new_levels;
	public GameObject PoupRateUs;

	/// <summary>
	/// Levels_Played as read in Start; Open_Panel_Level_Completed reads and raises the pref
	/// directly and does not refresh this copy.
	/// </summary>
	[HideInInspector]
	public int LevelsPlayedTotal;

	[HideInInspector]
	public int MaxLevels;

	[HideInInspector]
	public Loading_Manager LM;

	public Text TxtLvlFB;

	/// <summary>
	/// Lets OnAdClosed know where to go, even when it runs only after an ad has been shown.
	/// </summary>
	public enum Button_Clicked{Restart,MainMenu,Store,NextLevel};
	public Button_Clicked ButtonClicked;

	public GlobalShare GS;
	/// <summary>
	/// Set by each panel opener; CountAd_AndDecide treats LevelComplete as a win and every other
	/// value as a loss.
	/// </summary>
	public enum Screen_Type{GamePlay,Pause,LevelComplete,LevelFail};
	public Screen_Type ScreenType;

	/// <summary>
	/// Shots used in this attempt, compared with Best_Shots_&lt;level&gt; on completion in shot
	/// mode (GameMode 0).
	/// </summary>
	[HideInInspector]
	public int ShotsRequired;
	/// <summary>
	/// 0 means shot-count mode; any other stored value switches Update and the best-score logic to
	/// timing.
	/// </summary>
	private int GameMode;
	public float T_Elapsed;
	private int CurrentMinutes;
	private int CurrentSeconds;
	private int CurrentMiliSeconds;
	private int BestShots;
	private float BestTime;
	/// <summary>
	/// Two-digit pieces built by ConvertTimeIntoTimeFormat; because they are fields, each call
	/// overwrites the last result.
	/// </summary>
	private string Showminutes = "--";
	private string ShowSeconds = "--";
	private string ShowMiliSeconds = "--";

	public Text T_Current;
	public Text T_Best;

	public Input_Control IC;

	public bool StartTime;


	public List<GameObject> PS;
	/// <summary>
	/// Set when this completion beats the stored best; ShowLevelCompleteUI then spawns the
	/// BestRecord prefab at ParticlePos.
	/// </summary>
	private bool isBestScore;
	public Transform ParticlePos;


	public List<GameObject> ButtonsLeft;
	public List<GameObject> ButtonsRight;

	public int TotalFalls;

	/// <summary>
	/// When set, each completion appends T_Elapsed to a numbered per-level attempt list in
	/// PlayerPrefs.
	/// </summary>
	public bool StoreTimeForTesting;

	public GameObject PopupFirstControls;

	/// <summary>
	/// False until CheckForInternet finishes, five seconds after Start; only the rate-us branch of
	/// Open_Panel_Level_Completed reads it.
	/// </summary>
	bool HasInternetConnection;

	void Awake ()
	{
		// Pausing sets timeScale to 0, and a scene entered with it still at 0 would start frozen,
		// with its Invoke timers stalled.
		Time.timeScale = 1.0f;

		Panel_In_Game_UI.SetActive (false);
		Panel_Level_Failed.SetActive (false);
		Panel_Level_Completed.SetActive (false);
		Panel_Pause.SetActive (false);
		Panel_Gizmos.SetActive (false);

		// A missing key reads as 0, which means shot-count mode.
		GameMode = PlayerPrefs.GetInt ("GameMode");

		LM = FindObjectOfType<Loading_Manager> ();

		HideParticles ();

		PopupFirstControls.SetActive (false);
	}

	void Start ()
	{
		ScreenType = Screen_Type.GamePlay;
		TxtLvlFB.gameObject.SetActive (false);

		// Level numbers start at 1; the default covers a first launch.
		Selected_Level = PlayerPrefs.GetInt ("Selected_Level", 1);

		Total_Credits = PlayerPrefs.GetInt ("Credits", 0);
		LevelsPlayedTotal = PlayerPrefs.GetInt ("Levels_Played", 0);



		MaxLevels = MaximumLevelManager.MaxTotalLevels;

		PoupRateUs.SetActive (false);

		// Deferred instead of run here; it reads LD.Max_Hits, so LD must be assigned by the time
		// the 0.01 s Invoke fires.
		Invoke ("Load_Level_Details", 0.01f);


		// Until a control scheme has been chosen (FirstControls = 1), both sliders and both button
		// sets stay hidden; SetFirst_ButtonControls or SetFirst_SwipeControls shows them.
		if(PlayerPrefs.GetInt("FirstControls",0) == 1)
		{
			SetButtonSides ();
		}
		else
		{
			GetComponent<Input_Control> ().SliderLeft.gameObject.SetActive (false);
			GetComponent<Input_Control> ().SliderRight.gameObject.SetActive (false);

			foreach(GameObject go in ButtonsLeft)
			{
				go.SetActive (false);
			}
			foreach(GameObject go in ButtonsRight)
			{
				go.SetActive (false);
			}
		}

		// The connection is checked only once, five seconds in; nothing here repeats it.
		Invoke ("CheckInternetConnection", 5f);
	}

	void Load_Level_Details ()
	{
		// Credits rise by 50 for every ten levels, using integer division: level 9 gives 100 + 0 =
		// 100 (half 50), and level 27 gives 100 + 2*50 = 200 (half 100).
		Full_Credits = 100 + (Selected_Level / 10) * 50;
		Half_Credits = Full_Credits / 2;

		Max_Shots = LD.Max_Hits;
		Shots_Left = Max_Shots;
	}

	void CheckInternetConnection ()
	{
		StartCoroutine (CheckForInternet ());
	}

	IEnumerator CheckForInternet()
	{
		WWW w = new WWW ("http://www.google.com");
		// The yield waits until the request ends; any non-null error counts as offline.
		yield return w;

		if (w.error != null) 
		{
			HasInternetConnection = false;
		} 
		else
		{
			HasInternetConnection = true;
		} 
	}

	public void SetFirst_ButtonControls()
	{
		// Marks the first-run choice as made, so later Starts take the SetButtonSides path.
		PlayerPrefs.SetInt ("FirstControls", 1);
		PlayerPrefs.Save ();
		// 0 selects buttons here; SetFirst_SwipeControls passes 1.
		FindObjectOfType<SettingsManager> ().OnControlsChanged (0);
		FindObjectOfType<SettingsManager> ().SetSide_Right ();

		GetComponent<Input_Control> ().SliderLeft.gameObject.SetActive (true);
		GetComponent<Input_Control> ().SliderRight.gameObject.SetActive (true);
		// Runs after SetSide_Right, so it reads the ControlSide pref as that call leaves it.
		SetButtonSides ();

		GetComponent<Input_Control> ().SetInput_Buttons ();
		GetComponent<Instruction_Manager> ().CheckForInstructions ();

		PopupFirstControls.GetComponent<FadeOutCanvasGroup> ().DisableNow ();
	}

	public void SetFirst_SwipeControls()
	{
		PlayerPrefs.SetInt ("FirstControls", 1);
		PlayerPrefs.Save ();
		FindObjectOfType<SettingsManager> ().OnControlsChanged (1);
		FindObjectOfType<SettingsManager> ().SetSide_Right ();

		SetButtonSides ();

		GetComponent<Input_Control> ().SliderLeft.gameObject.SetActive (true);
		GetComponent<Input_Control> ().SliderRight.gameObject.SetActive (true);
		GetComponent<Input_Control> ().SetInput_Swipe ();
		GetComponent<Instruction_Manager> ().CheckForInstructions ();

		PopupFirstControls.GetComponent<FadeOutCanvasGroup> ().DisableNow ();
	}

	void SetButtonSides()
	{
		// A missing ControlSide key reads as 0, so the left set is the default; any other value
		// shows the right set and hides the left.
		if (PlayerPrefs.GetInt ("ControlSide") == 0) {
			foreach (GameObject go in ButtonsLeft) {
				go.SetActive (true);
			}
			foreach (GameObject go in ButtonsRight) {
				go.SetActive (false);
			}
		} else {
			foreach (GameObject go in ButtonsLeft) {
				go.SetActive (false);
			}
			foreach (GameObject go in ButtonsRight) {
				go.SetActive (true);
			}
		}
	}

	void Enable_Gizmos ()
	{
		Panel_Gizmos.SetActive (true);
	}


	void Update ()
	{
		// These keys call the same openers as a real win or loss, so credits, best scores and
		// PlayerPrefs are written too.
		if (Input.GetKeyUp (KeyCode.Space)) {
			Open_Panel_Level_Completed ();
		} else if (Input.GetKeyUp (KeyCode.F)) {
			Open_Panel_Level_Failed ();
		}

		if (GameMode == 0) {
			
			T_Shots_Left.text = "Shots Remaining : " + ConvertShotsIntoFormat (Shots_Left);

		} else {
			// Time.deltaTime is 0 while paused, so the clock stops without an extra check; it also
			// freezes once IC.IsCompleted is set, which keeps the final time.
			if (!IC.IsCompleted)
				if (StartTime)
					T_Elapsed = T_Elapsed + Time.deltaTime;
			T_Shots_Left.text = "Time : " + ConvertTimeIntoTimeFormat (T_Elapsed);
		}
	}

	/// <summary>
	/// Splits seconds into minutes, seconds and hundredths, each padded to two digits: 75.456 gives
	/// 1, 15 and 45, shown as "01 : 15 : 45". Minutes above 99 print in full.
	/// </summary>
	string ConvertTimeIntoTimeFormat (float CurrentTime)
	{
		CurrentMinutes = (int)CurrentTime / 60;
		CurrentSeconds = (int)CurrentTime - (CurrentMinutes * 60);
		CurrentMiliSeconds = (int)((CurrentTime - (int)CurrentTime) * 100);

		if (CurrentMinutes < 10)
			Showminutes = "0" + CurrentMinutes.ToString ();
		else
			Showminutes = CurrentMinutes.ToString ();

		if (CurrentSeconds < 10)
			ShowSeconds = "0" + CurrentSeconds.ToString ();
		else
			ShowSeconds = CurrentSeconds.ToString ();

		if (CurrentMiliSeconds < 10)
			ShowMiliSeconds = "0" + CurrentMiliSeconds.ToString ();
		else
			ShowMiliSeconds = CurrentMiliSeconds.ToString ();

		return Showminutes + " : " + ShowSeconds + " : " + ShowMiliSeconds;
	}

	/// <summary>
	/// Pads to two digits: 7 becomes "07", 12 stays "12".
	/// </summary>
	string ConvertShotsIntoFormat (int Shots)
	{
		if (Shots < 10)
			return "0" + Shots.ToString ();
		else
			return Shots.ToString ();
	}

	public void On_Click_Pause ()
	{
		ScreenType = Screen_Type.Pause;

		Panel_Gizmos.SetActive (false);

		Ad.Show_Banner ();

		// timeScale 0 freezes physics, Invoke timers and the time-trial clock until
		// On_Click_Resume sets it back to 1.
		Time.timeScale = 0;
		Panel_Pause.SetActive (true);
		Panel_In_Game_UI.SetActive (false);

		AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Pause");
	}

	public void On_Click_Resume ()
	{
		// Re-reads ControlSide so the visible buttons match the pref, which settings opened from
		// the pause panel may have changed.
		SetButtonSides ();

		ScreenType = Screen_Type.GamePlay;

		Panel_Gizmos.SetActive (true);

		Time.timeScale = 1.0f;
		Panel_Pause.SetActive (false);
		Panel_In_Game_UI.SetActive (true);

		// The instruction check after a pause runs only when BallR reports sleeping.
		if (IC.BallR.IsSleeping ()) 
		{
			IC.CheckForInsrutionsAfterPause ();
		}
	}
	public void OnSettings_Click()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "Settings", Selected_Level);
		FindObjectOfType<SettingsCanvas> ().OpenSettings ();
	}
	public void OnSettings_Click_LevelFinish()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "Settings", Selected_Level);
		FindObjectOfType<SettingsCanvas> ().OpenSettings ();
	}
	public void OnSettings_Click_LevelFail()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "Settings", Selected_Level);
		FindObjectOfType<SettingsCanvas> ().OpenSettings ();
	}

	public void On_Click_Restart ()
	{
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.Restart;

		// Only Pause and LevelFail are logged; a restart from any other screen skips analytics but
		// still goes through the ad decision.
		if (ScreenType == Screen_Type.Pause)
			AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "Restart", Selected_Level);
		else if(ScreenType == Screen_Type.LevelFail)
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "Restart", Selected_Level);

		// The scene change itself happens in OnAdClosed, reached either directly or after an ad.
		CountAd_AndDecide ();
	}

	public void On_Click_Main_Menu ()
	{
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.MainMenu;

		if (ScreenType == Screen_Type.Pause)
			AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "MainMenu", Selected_Level);
		else if(ScreenType == Screen_Type.LevelComplete)
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "MainMenu", Selected_Level);
		else if(ScreenType == Screen_Type.LevelFail)
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "MainMenu", Selected_Level);

		CountAd_AndDecide ();
	}

	public void On_Click_Next_Level ()
	{
		Ad.Hide_Banner();
		ButtonClicked = Button_Clicked.NextLevel;
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "NextLevel", Selected_Level);
		CountAd_AndDecide ();
	}

	public void On_Click_Store ()
	{
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.Store;

		if (ScreenType == Screen_Type.Pause)
			AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "Store", Selected_Level);
		else if(ScreenType == Screen_Type.LevelComplete)
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "Store", Selected_Level);
		else if(ScreenType == Screen_Type.LevelFail)
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "Store", Selected_Level);

		CountAd_AndDecide ();
	}

	/// <summary>
	/// Logs the click only.
	/// </summary>
	public void OnClick_Share()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "ShareButtonClick", Selected_Level);
	}

	public void On_Click_More_Games (string Location)
	{ Application.OpenURL ("https://play.google.com/store/apps/developer?id=Mobile+Sports+Time");
		AnalyticsManager.LogEvent_GA ("PromotionClicks", "MoreGames", Location);
	}

	public void On_Click_Purchase_All_Levels ()
	{
		FindObjectOfType<Unity_IAP> ().BuyAllLevels ();
	}

	void CountAd_AndDecide ()
	{
		// A win advances CurrentTotalPlayWin. When it equals TargetTotalPlayWin, both counters
		// reset, the target swaps between TotalPlayWin1 and TotalPlayWin2, and one ad is shown.
		// With targets 3 and 2, for example, ads follow the 3rd win, then the 2nd win after that,
		// then the 3rd again.
		if (ScreenType == Screen_Type.LevelComplete) 
		{
			LM.CurrentTotalPlayWin++;

			if (LM.CurrentTotalPlayWin == LM.TargetTotalPlayWin)
			{
				LM.CurrentTotalPlayWin = 0;
				LM.CurrentTotalPlayLose = 0;

				if (LM.TargetTotalPlayWin == LM.TotalPlayWin1) {
					LM.TargetTotalPlayWin = LM.TotalPlayWin2;
				} else {
					LM.TargetTotalPlayWin = LM.TotalPlayWin1;
				}

				// Ad kinds alternate: showing an interstitial makes the next one a skippable
				// video, and the reverse.
				if (LM.AdType == Loading_Manager.Ad_Type.Interstitial) {
					Ad.ShowInterstitial_Ad ();
					LM.AdType = Loading_Manager.Ad_Type.VideoSkipable; 
					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterWin", "Interstitial");
				} else {
					// Show_Skippable_Video_Ad 
					FindObjectOfType<Loading_Manager> ().Show_Skippable_Video_Ad ();
					LM.AdType = Loading_Manager.Ad_Type.Interstitial;
					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterWin", "Skipable_Video");
				}

			} 
			else 
			{
				// No ad is due, so navigation happens now; in the ad branches above, this method
				// does not call OnAdClosed itself.
				OnAdClosed ();
			}
		} 
		else 
		{
			// Every non-completion screen counts as a loss. Reaching TotalPlayLose resets both
			// counters and shows the next ad in the same alternation, with no target swap.
			LM.CurrentTotalPlayLose++;

			if (LM.CurrentTotalPlayLose == LM.TotalPlayLose) 
			{
				LM.CurrentTotalPlayWin = 0;
				LM.CurrentTotalPlayLose = 0;

				if (LM.AdType == Loading_Manager.Ad_Type.Interstitial) {
					Ad.ShowInterstitial_Ad ();
					LM.AdType = Loading_Manager.Ad_Type.VideoSkipable; 
					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterLose", "Interstitial");
				} else {
					// Show_Skippable_Video_Ad 
					FindObjectOfType<Loading_Manager> ().Show_Skippable_Video_Ad ();
					LM.AdType = Loading_Manager.Ad_Type.Interstitial;
					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterLose", "Skipable_Video");
				}
			} 
			else
			{
				OnAdClosed ();
			}
		}
	}

	/// <summary>
	/// Each branch sets timeScale back to 1 before loading, because the pause panel may have left
	/// it at 0. Restart and NextLevel load buildIndex - 1, MainMenu loads scene 1 and Store loads
	/// scene 2.
	/// </summary>
	public void OnAdClosed ()
	{
		if (ButtonClicked == Button_Clicked.MainMenu) 
		{
			Panel_Gizmos.SetActive (false);

			Time.timeScale = 1.0f;
			FindObjectOfType<Loading_Manager> ().Load_Level (1, 0.5f, false, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "MainMenu_Level_" + Selected_Level);
		} 
		else if (ButtonClicked == Button_Clicked.NextLevel) 
		{
			// The next level number is saved before loading, so the next scene's Start reads it.
			// On the last level, Store_Script.Level_Request is raised and scene 1 is loaded
			// instead.
			if (Selected_Level != MaxLevels) {
				PlayerPrefs.SetInt ("Selected_Level", (Selected_Level + 1));
				PlayerPrefs.Save ();
				Panel_Gizmos.SetActive (false);
				Time.timeScale = 1.0f;
				FindObjectOfType<Loading_Manager> ().Load_Level (SceneManager.GetActiveScene ().buildIndex - 1, 0.5f, true, true);

				AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "NextLevel_Level_" + Selected_Level);


			} else {				
				Store_Script.Level_Request = true;
				Panel_Gizmos.SetActive (false);
				Time.timeScale = 1.0f;
				FindObjectOfType<Loading_Manager> ().Load_Level (1, 0.5f, false, true);
			}
		}
		else if (ButtonClicked == Button_Clicked.Restart)
		{
			Panel_Gizmos.SetActive (false);
			Time.timeScale = 1.0f;
			FindObjectOfType<Loading_Manager> ().Load_Level (SceneManager.GetActiveScene ().buildIndex - 1, 0.5f, true, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Restart_Level_" + Selected_Level);
		}
		else if (ButtonClicked == Button_Clicked.Store)
		{
			Panel_Gizmos.SetActive (false);
			Time.timeScale = 1.0f;
			FindObjectOfType<Loading_Manager> ().Load_Level (2, 0.5f, false, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Store_Level_" + Selected_Level);

		}
	}


	public void Open_Panel_Level_Failed ()
	{
		ET.OnFailing ();
		ScreenType = Screen_Type.LevelFail;

		IC.RightReleased ();
		IC.LeftReleased ();

		Panel_Gizmos.SetActive (false);

		Ad.Show_Banner ();

		Panel_Level_Failed.SetActive (true);
		Panel_In_Game_UI.SetActive (false);

		T_Level_Failed.text = "Level " + Selected_Level.ToString () + " Fail";
		AnalyticsManager.LogEvent_GA ("Level_Result", "Level_Failed", Selected_Level);
		AnalyticsManager.LogEvent_GA ("TotalFalls_Lose","Level_" + Selected_Level,TotalFalls);
	}

	public void Open_Panel_Level_Completed ()
	{
		ScreenType = Screen_Type.LevelComplete;

		IC.RightReleased ();
		IC.LeftReleased ();

		// The rate-us popup is offered at most once for each milestone level (8, 18, 27, 36, 45,
		// 66, 75), tracked by a RaeteUs_Shown_<level> key; every other path shows the banner.
		if (HasInternetConnection && PlayerPrefs.GetString ("Rating_Response", "none") == "none" || PlayerPrefs.GetString ("Rating_Response", "none") == "maybe") 
		{
			if (Selected_Level == 8) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_8", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_8", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			} 
			else if (Selected_Level == 18) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_18", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_18", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			}
			else if (Selected_Level == 27) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_27", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_27", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			}
			else if (Selected_Level == 36) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_36", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_36", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			}
			else if (Selected_Level == 45) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_45", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_45", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			}
			else if (Selected_Level == 66) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_66", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_66", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			}
			else if (Selected_Level == 75) 
			{
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_75", 0) == 0) 
				{
					PlayerPrefs.SetInt ("RaeteUs_Shown_75", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				}
				else
					Ad.Show_Banner ();
			}
			else 
			{
				Ad.Show_Banner ();
			}
		}
		else 
		{
			Ad.Show_Banner ();
		}

		ET.OnCompleting ();

		Panel_Gizmos.SetActive (false);

		// Read before Levels_Played is raised below; checking afterwards would always report a
		// replay.
		bool firstCompletion = PlayerPrefs.GetInt ("Levels_Played", 0) < Selected_Level;

		if (PlayerPrefs.GetInt ("Levels_Played", 0) < Selected_Level) {
			PlayerPrefs.SetInt ("Levels_Played", Selected_Level);
			PlayerPrefs.Save ();
		}

		if (firstCompletion)
		{
			Level_Credits = Full_Credits;

			// Milestone events fire only on the first clear of level 20, 40 or 60.
			if (Selected_Level == 20 || Selected_Level == 40 || Selected_Level == 60) 
				AnalyticsManager.LogEvent_GA ("LevelReach_"+Selected_Level.ToString (), "LevelNumber", Selected_Level);
		}
		else
			Level_Credits = Half_Credits;

		// For example, a first clear of level 27 adds 200 here and a replay adds 100.
		Total_Credits = Total_Credits + Level_Credits;

		PlayerPrefs.SetInt ("Credits", Total_Credits);
		PlayerPrefs.Save ();

		T_Level_Completed.text = "Level " + Selected_Level + " Completed";
		// On the last level the prompt shows until Track_levels_yes stores RequestedForMoreLevels
		// = 1; Track_levels_no leaves the key unset, so the prompt comes back.
		if (Selected_Level == MaxLevels && PlayerPrefs.GetInt ("RequestedForMoreLevels", 0) == 0) 
		{
			prompt_new_levels.SetActive (true);
		}
		else
			prompt_new_levels.SetActive (false);

		T_Level_Credits.text = Level_Credits.ToString () + " Earned";
		T_Total_Credits.text = Total_Credits.ToString () + " Total";

		Panel_In_Game_UI.SetActive (false);

		// The banner is shown only when the rate-us popup did not open above.
		if (!PoupRateUs.activeSelf)
			Ad.Show_Banner ();

		TxtLvlFB.gameObject.SetActive (true);
		TxtLvlFB.text = "Level " + Selected_Level.ToString () + " Completed";

		if (GameMode == 0) {
			BestShots = PlayerPrefs.GetInt ("Best_Shots_" + Selected_Level, 0);

			// A stored 0 means no best yet, and fewer shots beat the record; with a best of 5 and
			// a run of 4, 4 is saved.
			if (BestShots == 0 || ShotsRequired < BestShots) {
				isBestScore = true;
				BestShots = ShotsRequired;


				PlayerPrefs.SetInt ("IsBest_FixedShots_" + Selected_Level, 1);
				PlayerPrefs.SetInt ("Best_Shots_" + Selected_Level, ShotsRequired);
				PlayerPrefs.Save ();
			}

			T_Current.text = "Current Shots : " + ConvertShotsIntoFormat (ShotsRequired);
			T_Best.text = "Best Shots : " + ConvertShotsIntoFormat (BestShots);
		} else {

			BestTime = PlayerPrefs.GetFloat ("Best_Time_" + Selected_Level, 0f);

			// The same rule holds for time: 0 means unset, and a lower T_Elapsed wins.
			if (BestTime == 0f || T_Elapsed < BestTime) {
				isBestScore = true;
				BestTime = T_Elapsed;

				PlayerPrefs.SetInt ("IsBest_TimeTrial_" + Selected_Level, 1);
				PlayerPrefs.SetFloat ("Best_Time_" + Selected_Level, T_Elapsed);
				PlayerPrefs.Save ();
			}

			T_Current.text = "Time : " + ConvertTimeIntoTimeFormat (T_Elapsed);
			T_Best.text = "Best : " + ConvertTimeIntoTimeFormat (BestTime);
		}

		// Timed sequence: particles at 0.3 s, replay recording stops at 1 s, and at 2.5 s the
		// completion text gives way to the panel.
		Invoke ("Stop_Replay", 1.0f);	

		Invoke ("ShowParticles",0.3f);
		Invoke ("ShowLevelCompleteUI", 2.5f);
		AnalyticsManager.LogEvent_GA ("Level_Result", "Level_Success", Selected_Level);
		AnalyticsManager.LogEvent_GA ("TotalFalls_Win", "Level_" + Selected_Level, TotalFalls);

		if (StoreTimeForTesting) 
		{
			// k counts the attempts on each level; the third attempt on level 5 is stored as
			// TimeTrialAttempt_Level_5_Attempt_3.
			int k = PlayerPrefs.GetInt ("TimeTrialAttempts_" + Selected_Level, 0);
			k++;
			PlayerPrefs.SetInt ("TimeTrialAttempts_" + Selected_Level, k);
			PlayerPrefs.SetFloat ("TimeTrialAttempt_Level_" + Selected_Level + "_Attempt_" + k, T_Elapsed);
			PlayerPrefs.Save ();
		}
	}

	void ShowParticles()
	{
		foreach (GameObject go in PS) {
			go.SetActive (true);
		}
	}

	void HideParticles()
	{
		foreach (GameObject go in PS) {
			go.SetActive (false);
		}
	}

	void ShowLevelCompleteUI()
	{
		TxtLvlFB.gameObject.SetActive (false);
		Panel_Level_Completed.SetActive (true);
		if (isBestScore) 
		{
			// Loaded from Resources by name, so a BestRecord prefab must exist there.
			GameObject go = Instantiate (Resources.Load("BestRecord") as GameObject);
			go.transform.position = ParticlePos.position;
		}
		AnalyticsManager.LogEvent_GA ("Total_Shots_Required", "Level_" + Selected_Level, ShotsRequired);
	}

	void CaptureScreenshot ()
	{
		GS.PrepareScreenshot ();
	}

	void Stop_Replay ()
	{
		Camera.main.GetComponent<Replay_System> ().Stop_Recording_Replay ();
	}

	public void Track_levels_yes()
	{
		PlayerPrefs.SetInt ("RequestedForMoreLevels", 1);
		PlayerPrefs.Save ();
		AnalyticsManager.LogEvent_GA ("AllLevelsFinished", "NeedMoreLevels", "Yes");
	}
	public void Track_levels_no()
	{
		AnalyticsManager.LogEvent_GA ("AllLevelsFinished", "NeedMoreLevels", "No");
	}
	public void OnRateUS_Yes()
	{
		PoupRateUs.SetActive (false);
		// After done or deny the completion check no longer offers the popup; after maybe it can
		// be offered again at milestones not yet shown.
		PlayerPrefs.SetString ("Rating_Response", "done");
		PlayerPrefs.Save ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.NorreNex.MiniGolfEldoradoGolfCourse");
		AnalyticsManager.LogEvent_GA ("RateUs", "Yes_I_Will", "Click");
	}
	public void OnRateUS_NeverAsk()
	{
		PoupRateUs.SetActive (false);
		PlayerPrefs.SetString ("Rating_Response", "deny");
		PlayerPrefs.Save ();
		AnalyticsManager.LogEvent_GA ("RateUs", "Never_Ask_Again", "Click");
	}
	public void OnRateUS_NotNow()
	{
		PoupRateUs.SetActive (false);
		PlayerPrefs.SetString ("Rating_Response", "maybe");
		PlayerPrefs.Save ();
		AnalyticsManager.LogEvent_GA ("RateUs", "May_Be_Later", "Click");
	}

	public void Continue_From_Level_Fail ()
	{
		Panel_Gizmos.SetActive (true);
		Panel_Level_Failed.SetActive (false);
		Panel_In_Game_UI.SetActive (true);
		// Adds three shots to whatever remains. ScreenType stays LevelFail, so a later navigation
		// still counts as a loss unless another panel opener changes it.
		Shots_Left += 3;
		IC.ContinueAfterFail = true;
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "ContinueWith3Shots", Selected_Level);
		AnalyticsManager.LogEvent_GA ("RewardedVideo", "ContinueWith3Shots", Selected_Level);
	}
}

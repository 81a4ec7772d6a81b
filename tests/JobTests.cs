/*
 * Each case starts a fresh world with Game.Start, drives the scenes with typed commands and checks
 * the printed screen, the prefs and the components it finds. Game.Start resets the static ad,
 * billing, analytics and store flags and gives the prefs their own empty folder. Game.Do captures
 * the console while commands run and fails the case if the engine logged a script error, so every
 * step also checks for errors. Cases run one at a time because the world, the prefs and those
 * flags are static. Most cases open with a four-second wait so the splash has handed over to the
 * menu before anything is clicked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job, played through the example's scenes as a player would.</summary>
public class JobTests {

	[Fact]
	public void Splash_fades_then_loads_the_menu () {
		// Two seconds in, the splash (build index 0) is still up and shows no tester buttons.
		Game.Start ("wait 2");
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Assert.DoesNotContain ("Button_Tester_1", Game.Screen ());
		// At 3.5 seconds in all, the menu at build index 1 has replaced the splash.
		Game.Do ("wait 1.5");
		Assert.Contains ("button Button_Play", Game.Screen ());
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void Daily_reward_offers_today_and_collects_it () {
		Game.Start ("wait 4");
		DailyRewardManager Daily = Game.Find<DailyRewardManager> ();
		// With nothing collected, day one's button (index 0) is marked current and day two's is
		// marked active.
		Assert.Equal (Daily.ColTBGCurrent, Daily.RewardButtons [0].ImBG.color);
		Assert.Equal (Daily.ColTBGActive, Daily.RewardButtons [1].ImBG.color);
		Assert.Equal (0, Game.Pref ("Credits"));
		// Reloading the menu before collecting grants nothing, because credits move only on
		// Button_Collect.
		Game.Do ("load 1");
		Assert.Equal (0, Game.Pref ("Credits"));
		Assert.Contains ("AdMob: banner shown", Game.Do ("click Button_Collect"));
		// Day one pays 50 credits and stores the collection count and today's day of the month.
		Assert.Equal (50, Game.Pref ("Credits"));
		Assert.Equal (1, Game.Pref ("CollectedRewards"));
		Assert.Equal (DateTime.Today.Day, Game.Pref ("RewardDay"));
		// Restarting on the same prefs folder replays the game with the stored prefs, so the popup
		// must not come back on the same day and the credits stay at 50.
		Host.Start (Application.persistentDataPath);
		Assert.DoesNotContain ("Button_Collect", Game.Do ("wait 4", "screen"));
		Assert.Equal (50, Game.Pref ("Credits"));
	}

	[Fact]
	public void Extra_credits_by_video_in_menu_and_store () {
		Game.Start ("wait 4", "click Button_Collect", "click Button_Video_Credits");
		// 50 from the daily reward plus 100 from the menu video gives 150.
		Assert.Equal (150, Game.Pref ("Credits"));
		Assert.Contains ("text T_Popup_Credits_Added: 100 credits added", Game.Screen ());
		// The store's own video adds another 100, giving 250, and logs its analytics row with a
		// zero value.
		Game.Do ("load 2", "click Button_Video_Credits");
		Assert.Equal (250, Game.Pref ("Credits"));
		Assert.Contains ("RewardedVideo | Store_VideoAd_Button | Click | 0", Analytics.Events);
	}

	[Fact]
	public void Level_starts_with_its_walkthrough_then_controls_and_instruction () {
		// Loading the level without Game.Level's skips leaves the walkthrough running, so its
		// speed label and skip button are still on screen.
		Game.Start ("wait 4", "load 3", "wait 1");
		Assert.Contains ("text T_Speed: Speed : Normal", Game.Screen ());
		Assert.Contains ("text T_Speed: Speed : Fast", Game.Do ("click Button_Speed", "screen"));
		string Shown = Game.Do ("click Button_Skip", "screen");
		// Skipping the walkthrough shows three shots and the first-time choice between buttons and
		// swipe.
		Assert.Contains ("text T_Shots_Left: Shots Remaining : 03", Shown);
		Assert.Contains ("button Button_First_Buttons", Shown);
		Shown = Game.Do ("click Button_First_Buttons", "screen");
		Assert.Contains ("text T_Instruction_Shoot", Shown);
		Assert.Contains ("button Button_Shoot_Right", Shown);
		// Choosing on-screen buttons stores ControlSide as 1.
		Assert.Equal (1, Game.Pref ("ControlSide"));
	}

	[Fact]
	public void Aim_and_shoot_spends_a_shot_and_the_ball_rests () {
		Game.Start ("wait 4");
		// Holding Left for half a second turns the aim 20 to 30 degrees to the left of zero, so
		// the yaw reads between 330 and 340.
		Game.Level (1, "press Button_Left", "wait 0.5", "release Button_Left");
		Input_Control IC = Game.Find<Input_Control> ();
		Assert.InRange (IC.Ball_Follower.eulerAngles.y, 330f, 340f);
		Game.Do ("slide Slider_Right 0.3", "click Button_Shoot_Right");
		// The shot is spent as soon as the ball is hit, not when it comes to rest.
		Assert.False (IC.BallR.IsSleeping ());
		Assert.Contains ("Shots Remaining : 02", Game.Screen ());
		Game.Do ("wait 4");
		Assert.True (IC.BallR.IsSleeping ());
		Assert.InRange (IC.Ball.position.magnitude, 1f, 6f);
		// Instructions_Shoot is stored once a shot has been taken.
		Assert.Equal (1, Game.Pref ("Instructions_Shoot"));
	}

	[Fact]
	public void Level_completes_when_the_ball_drops_in_the_hole () {
		Game.Start ("wait 4", "click Button_Collect");
		Game.Level (1);
		// A full-power shot from level 1's start holes out in one stroke.
		Game.Shot (1f);
		string Shown = Game.Screen ();
		Assert.Contains ("text T_Level_Completed: Level 1 Completed", Shown);
		Assert.Contains ("text T_Level_Credits: 100 Earned", Shown);
		// 50 from the daily reward plus 100 for a first clear gives the 150 total.
		Assert.Contains ("text T_Total_Credits: 150 Total", Shown);
		Assert.Contains ("text T_Best: Best Shots : 01", Shown);
		Assert.Equal (150, Game.Pref ("Credits"));
		Assert.Equal (1, Game.Pref ("Levels_Played"));
		// On completion the best-record marker is spawned and the replay recorder has stopped.
		Assert.NotNull (GameObject.Find ("BestRecord(Clone)"));
		Assert.False (Camera.main.GetComponent<Replay_System> ().IsRecording);
	}

	[Fact]
	public void Level_fails_out_of_shots_and_continues_by_video () {
		Game.Start ("wait 4");
		Game.Level (1);
		// A 0.2 shot does not hole out, and after it the extra-shots video is offered; closing
		// that popup lets the remaining two shots be played.
		Game.Shot (0.2f);
		Assert.Contains ("button Button_Extra_Shots_Video", Game.Screen ());
		Game.Do ("click Button_Close_Popup_Extra_Shots");
		Game.Shot (0.2f);
		Game.Shot (0.2f);
		Assert.Contains ("text T_Level_Failed: Level 1 Fail", Game.Screen ());
		// The continue video gives three fresh shots and closes the failure panel.
		string Shown = Game.Do ("click Button_Continue_Video", "screen");
		Assert.Contains ("Shots Remaining : 03", Shown);
		Assert.DoesNotContain ("T_Level_Failed", Shown);
	}

	[Fact]
	public void Pause_resume_settings_and_back_to_the_menu () {
		Game.Start ("wait 4");
		Game.Level (1, "click Button_Pause");
		// Pausing stops time entirely; settings open and close from the pause panel without
		// resuming.
		Assert.Equal (0f, Time.timeScale);
		Assert.Contains ("button Button_Settings_Pause", Game.Screen ());
		Assert.Contains ("button Button_Close_Settings", Game.Do ("click Button_Settings_Pause", "screen"));
		Game.Do ("click Button_Close_Settings", "click Button_Resume");
		Assert.Equal (1f, Time.timeScale);
		// The menu button on the pause panel returns to build index 1 after a one-second wait for
		// the load.
		Game.Do ("click Button_Pause", "click Button_Main_Menu_Pause", "wait 1");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void Time_trial_runs_the_clock_and_keeps_the_best_time () {
		// Mode 1 is time trial, so the shots label shows the clock instead.
		Game.Start ("wait 4", "mode 1");
		Game.Level (1, "wait 1");
		Assert.Contains ("text T_Shots_Left: Time : 00 : 0", Game.Screen ());
		Game.Do ("set UI_Manager.StoreTimeForTesting true");
		Game.Shot (1f);
		// After a one-shot clear, Best_Time_1 holds a time of 1 to 5 seconds and one attempt is
		// counted for level 1.
		float Best = PlayerPrefs.GetFloat ("Best_Time_1");
		Assert.InRange (Best, 1f, 5f);
		Assert.Equal (1, Game.Pref ("TimeTrialAttempts_1"));
		// Back in the menu, Backspace and a wait bring up the best-time list, where level 1 is
		// written "Level 001" with the time to two places, so 2.5 would read 2.50.
		Game.Do ("load 1", "key Backspace", "wait 2");
		Assert.Contains ("Level 001 : | " + Best.ToString ("F2") + " |", Game.Screen ());
	}

	[Fact]
	public void Store_buys_and_selects_a_ball_with_coins () {
		Game.Start ("wait 4");
		Game.Pref ("Credits", 500);
		// The second ball costs 100 of the 500 credits; buying it marks it owned and selects it as
		// ball 2.
		Game.Do ("load 2", "click Button_Next_Ball", "click Button_BallPurchase");
		Assert.Equal (400, Game.Pref ("Credits"));
		Assert.Equal (1, Game.Pref ("Ball_2_Status"));
		Assert.Equal (2, Game.Pref ("Selected_Ball"));
		Assert.Contains ("button Button_BallSelected", Game.Screen ());
		// Unlock all goes through Billing, which reports an unpaid failure while Billing.paid is
		// false as Game.Start leaves it, so ball 3 stays locked.
		Assert.Contains ("Purchase of unlock_all failed: unpaid", Game.Do ("click Button_Unlock_All"));
		Assert.Equal (0, Game.Pref ("Ball_3_Status"));
	}

	[Fact]
	public void Share_writes_a_png_and_sends_the_intent () {
		Game.Start ("wait 4");
		Game.Level (1);
		Game.Shot (1f);
		Assert.Contains ("button Button_Share_Now", Game.Do ("click Button_Share", "wait 0.1", "screen"));
		// The Android stub prints startActivity with the intent's action and type, and that
		// printed line is what is checked here.
		string Sent = Game.Do ("click Button_Share_Now", "wait 0.3");
		byte[] File_Bytes = File.ReadAllBytes (Path.Combine (Application.persistentDataPath, "screencapture.jpg"));
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, File_Bytes [0..4]);
		Assert.Contains ("startActivity: android.content.Intent.ACTION_SEND image/jpeg", Sent);
	}

	[Fact]
	public void Redirect_centres_the_ball_and_sends_it_on () {
		Game.Start ("wait 4");
		Game.Level (2);
		Game.Shot (0.6f);
		// On level 2 a 0.6 shot reaches the redirect, which turns off its trigger sphere, holds a
		// force of 5 to 15, hides the whole guide line and sends the ball on to a z of 5 to 11.
		Detect_Ball Redirect = Game.Find<Detect_Ball> ();
		Assert.False (Redirect.GetComponent<SphereCollider> ().enabled);
		Assert.InRange (Redirect.RetainedForce, 5f, 15f);
		Assert.Equal (Input_Control.GuidedLine_Status.HideEntireSystem, Game.Find<Input_Control> ().guidedLineStatus);
		Assert.InRange (Game.Find<Input_Control> ().Ball.position.z, 5f, 11f);
	}

	[Fact]
	public void Kept_objects_survive_loads_and_spawns_happen_once () {
		// Moving between store and menu several times must keep the persistent managers alive and
		// spawn Environment and Music only once; isVisited is still false from Game.Start, so no
		// exit button shows.
		Game.Start ("wait 4", "load 2", "load 1", "load 1");
		Assert.NotNull (GameObject.Find ("Loading_Manager"));
		Assert.NotNull (GameObject.Find ("Settings_Canvas"));
		Assert.NotNull (GameObject.Find ("Unity_IAP"));
		Assert.Single (Engine.World ().FindAll (G => G.name == "Environment(Clone)"));
		Assert.Single (Engine.World ().FindAll (G => G.name == "Music(Clone)"));
		Assert.DoesNotContain ("Button_Exit", Game.Screen ());
	}

	[Fact]
	public void First_controls_popup_fades_out_and_the_fill_follows_the_slider () {
		Game.Start ("wait 4");
		Game.Level (1, "slide Slider_Right 0.7");
		// The fill image follows the slider to three decimal places while the first-controls popup
		// is already fading; two more seconds remove the popup.
		Assert.Equal (0.7f, GameObject.Find ("Fill_Slider_Right").GetComponent<Image> ().fillAmount, 3);
		Assert.True (Game.Find<FadeOutCanvasGroup> ().CG.alpha < 1f);
		Game.Do ("wait 2");
		Assert.Null (GameObject.Find ("Popup_First_Controls"));
	}

	[Fact]
	public void Path_direction_tool_reverses_the_track_path () {
		Game.Start ("wait 4");
		// The tool goes on the track clone and is limited to four nodes; once it is enabled, the
		// node named 00 stands where 0003 stood and a node named 03 exists.
		Game.Level (1, "add Track_1(Clone) CorrectPathDirection", "set CorrectPathDirection.TotalNodes 4");
		Vector3 Last = GameObject.Find ("0003").transform.position;
		Game.Do ("set CorrectPathDirection.enabled true", "wait 0.02");
		Assert.Equal (Last, GameObject.Find ("00").transform.position);
		Assert.NotNull (GameObject.Find ("03"));
	}
}

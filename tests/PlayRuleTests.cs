/*
 * These cases check the rules inside a level: the walkthrough hand-over, aiming and shot power,
 * the laser line, credits and best records, the rate prompt, ads between levels, navigation and
 * the ad videos that grant shots. Most enter a level through Game.Level and shoot through
 * Game.Shot, which slides the right slider, fires and waits four seconds. Space clears a level at
 * once and F fails it; a 2.6-second wait after Space leaves time for the results to show.
 * AliasTrack reuses track 1 under a higher level number for the rules that depend on the level
 * number.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules under a level: walkthrough, aiming and power, results, ads between levels and navigation.</summary>
public class PlayRuleTests {

	[Fact]
	public void Walkthrough_hands_over_at_its_end_once_and_speed_cycles () {
		Game.Start ("wait 4", "load 3", "set SplineAnimator.offSet 0.5", "wait 1");
		SplineAnimator Walk = Game.Find<SplineAnimator> ();
		// With offSet 0.5, the animator stands where the spline is at its passed time plus 0.5.
		Assert.Equal (0f, Vector3.Distance (Walk.spline.GetPositionOnSpline (Walk.passedTime + 0.5f), Walk.transform.position), 2);
		float Normal = Walk.speed;
		Assert.Equal (0.08013f, Normal, 5);
		Game.Do ("click Button_Speed");
		// Speed cycles from Normal to Fast at 1.5 times, then Slow at half, then back to Normal.
		Assert.Equal (Normal * 1.5f, Walk.speed, 5);
		Assert.Contains ("Speed : Slow", Game.Do ("click Button_Speed", "screen"));
		Assert.Equal (Normal * 0.5f, Walk.speed, 5);
		Game.Do ("click Button_Speed");
		Assert.Equal (Normal, Walk.speed, 5);
		Assert.DoesNotContain ("Button_Pause", Game.Screen ());
		// The pause button appears only once the walkthrough ends, and pausing then does not bring
		// up the shoot buttons.
		Game.Do ("wait 6");
		Assert.Contains ("button Button_Pause", Game.Screen ());
		Assert.Contains ("button Button_First_Buttons", Game.Screen ());
		Game.Do ("click Button_Pause", "wait 3");
		Assert.DoesNotContain ("Button_Shoot", Game.Screen ());
	}

	[Theory]
	[InlineData (0.04f, 0f, 3)]
	[InlineData (0.3f, 5.68f, 2)]
	[InlineData (0.4f, 10.6f, 2)]
	public void Shot_power_steps_up_at_forty_percent_and_a_touch_spends_nothing (float Power, float Speed, int Left) {
		Game.Start ("wait 4");
		Game.Level (1, "slide Slider_Right " + Power.ToString (System.Globalization.CultureInfo.InvariantCulture), "click Button_Shoot_Right");
		// A 0.04 touch leaves the ball still and spends no shot. Powers of 0.3 and 0.4 each spend
		// one, and the speed jumps from 5.68 to 10.6 across that 0.1 step, which is the step at
		// forty percent. Expected speeds are scaled by 0.97 before the comparison.
		Assert.Equal (Speed * 0.97f, Game.Find<Input_Control> ().BallR.velocity.magnitude, 2);
		Assert.Contains ("Shots Remaining : 0" + Left, Game.Screen ());
	}

	[Fact]
	public void Swipe_aims_and_level_three_aims_up () {
		// Dragging right from the screen centre (960, 540) to (1500, 540) in swipe mode stores
		// InputType 1 and turns the yaw 1 to 90 degrees.
		Game.Start ("wait 4", "load 3", "click Button_Skip", "click Button_First_Swipe", "mouse 960 540", "press Swipe_Area", "mouse 1500 540", "wait 0.5", "release Swipe_Area");
		Assert.Equal (1, Game.Pref ("InputType"));
		Assert.InRange (Game.Find<Input_Control> ().Ball_Follower.eulerAngles.y, 1f, 90f);
		// InputType is set back to 0 so level 3 uses buttons, where holding Up for a second
		// pitches the aim to 20 degrees.
		Game.Pref ("InputType", 0);
		Game.Level (3, "press Button_Up", "wait 1", "release Button_Up");
		Assert.Equal (20f, Game.Find<Input_Control> ().Ball_Follower.eulerAngles.x, 1);
	}

	[Fact]
	public void Laser_stock_is_spent_once_per_level () {
		Game.Start ("wait 4");
		// With two lasers in stock, entering a level spends one, turns the prediction line on and
		// hides the arrow. The third entry finds none, so the line and its renderer stay off.
		Game.Pref ("TotalLasers", 2);
		Game.Level (1);
		Assert.True (Game.Find<Input_Control> ().isPredctionLine);
		Assert.Equal (0f, Game.Find<Input_Control> ().ArrowGismoz.color.a);
		Assert.Equal (1, Game.Pref ("TotalLasers"));
		Game.Level (1);
		Assert.Equal (0, Game.Pref ("TotalLasers"));
		Game.Level (1);
		Assert.False (Game.Find<Input_Control> ().isPredctionLine);
		Assert.False (Game.Find<Input_Control> ().LR.gameObject.activeSelf);
	}

	[Fact]
	public void Prediction_line_reflects_off_a_wall_or_runs_straight () {
		Game.Start ("wait 4");
		Game.Pref ("TotalLasers", 1);
		Game.Level (1, "wait 0.1");
		Input_Control IC = Game.Find<Input_Control> ();
		// At rest, the line's second point lies GuidedLineMin straight ahead of the ball.
		Assert.InRange ((IC.Ball.position + Vector3.forward * IC.GuidedLineMin - IC.LR.GetPosition (1)).magnitude, 0f, 0.001f);
		// Holding Right for 0.88 seconds aims at a wall; the second point then sits at
		// OutputVector, which faces 313 to 317 degrees at an x of 1.3 to 1.45.
		Game.Do ("press Button_Right", "wait 0.88", "release Button_Right");
		Assert.InRange (IC.OutputVector.eulerAngles.y, 313f, 317f);
		Assert.InRange ((IC.OutputVector.position - IC.LR.GetPosition (1)).magnitude, 0f, 0.001f);
		Assert.InRange (IC.OutputVector.position.x, 1.3f, 1.45f);
	}

	[Fact]
	public void Blockers_turn_see_through_while_the_ball_rests () {
		Game.Start ("wait 4");
		Game.Level (1);
		Renderer Bridge = GameObject.Find ("Bridge").GetComponent<Renderer> ();
		Game.Shot (0.3f);
		// While the ball rests after a shot, the bridge's alpha is 0.3; a tenth of a second into
		// the next shot it is back to 1.
		Assert.Equal (0.3f, Bridge.material.color.a);
		Game.Do ("slide Slider_Right 0.3", "click Button_Shoot_Right", "wait 0.1");
		Assert.Equal (1f, Bridge.material.color.a);
	}

	[Theory]
	[InlineData (1, 0, "100 Earned")]
	[InlineData (1, 1, "50 Earned")]
	[InlineData (10, 0, "150 Earned")]
	public void Credits_are_full_first_time_half_on_replay_and_step_every_ten_levels (int Level, int Played, string Earned) {
		Game.Start ("wait 4");
		// Level 1 pays 100 on a first clear and 50 once Levels_Played is 1. Track 1 served as
		// level 10 pays 150, so the amount steps up at the tenth level.
		Game.AliasTrack (10);
		Game.Pref ("Levels_Played", Played);
		Game.Level (Level, "key Space", "wait 2.6");
		Assert.Contains ("text T_Level_Credits: " + Earned, Game.Screen ());
	}

	[Theory]
	[InlineData (0, 1, 1)]
	[InlineData (2, 1, 1)]
	[InlineData (1, 2, 1)]
	public void Best_shots_are_kept_only_when_better (int Stored, int Shots, int Best) {
		Game.Start ("wait 4");
		// A stored 0 counts as no record and takes 1, a stored 2 is beaten by 1, and a stored 1 is
		// kept against 2. The shots taken before Space are the count that is recorded.
		Game.Pref ("Best_Shots_1", Stored);
		Game.Level (1);
		for (int i = 0; i < Shots; i++) {
			Game.Shot (0.2f);
		}
		// The extra-shots popup that follows a weak shot is closed before Space clears the level.
		Game.Do ("click Button_Close_Popup_Extra_Shots", "key Space", "wait 2.6");
		Assert.Equal (Best, Game.Pref ("Best_Shots_1"));
		Assert.Contains ("text T_Best: Best Shots : 0" + Best, Game.Screen ());
	}

	[Theory]
	[InlineData (0.5f, 0.5f)]
	[InlineData (100f, 2.2f)]
	public void Best_time_is_kept_only_when_better_and_shown_as_minutes_seconds_hundredths (float Stored, float Best) {
		Game.Start ("wait 4", "mode 1");
		PlayerPrefs.SetFloat ("Best_Time_1", Stored);
		// With T_Elapsed at 2.19 seconds, a stored 0.5 stays and a stored 100 becomes about 2.2;
		// the time is shown as 00 : 02 : 2 followed by the hundredths.
		Game.Level (1, "set UI_Manager.T_Elapsed 2.19", "key Space", "wait 2.6");
		Assert.Equal (Best, PlayerPrefs.GetFloat ("Best_Time_1"), 1);
		Assert.Contains ("text T_Current: Time : 00 : 02 : 2", Game.Screen ());
		// 605.5 seconds reads "10 : 05 : 50": 10 minutes, 5 seconds and 50 hundredths.
		Game.Level (1, "set UI_Manager.StartTime false", "set UI_Manager.T_Elapsed 605.5", "wait 0.02");
		Assert.Contains ("text T_Shots_Left: Time : 10 : 05 : 50", Game.Screen ());
	}

	[Theory]
	[InlineData ("Button_Rate_Yes", "done")]
	[InlineData ("Button_Rate_Never", "deny")]
	[InlineData ("Button_Rate_Later", "maybe")]
	public void Rate_us_shows_once_at_its_levels_and_keeps_the_answer (string Answer, string Response) {
		Game.Start ("wait 4");
		Game.AliasTrack (8);
		// A stored "maybe" lets the prompt appear. Level 1 never shows it, while level 8 (track 1
		// aliased) does.
		PlayerPrefs.SetString ("Rating_Response", "maybe");
		Game.Level (1, "key Space");
		Assert.DoesNotContain ("Button_Rate_Yes", Game.Screen ());
		Game.Level (8, "key Space");
		string Said = Game.Do ("click " + Answer);
		// Yes stores "done" and opens a URL, Never stores "deny" and Later stores "maybe".
		Assert.Equal (Response, PlayerPrefs.GetString ("Rating_Response"));
		Assert.Equal (Answer == "Button_Rate_Yes", Said.Contains ("OpenURL"));
		// Even with "maybe" restored, the prompt does not come back on level 8 in the same run.
		PlayerPrefs.SetString ("Rating_Response", "maybe");
		Game.Level (8, "key Space");
		Assert.DoesNotContain ("Button_Rate_Yes", Game.Screen ());
	}

	[Fact]
	public void Ads_between_levels_alternate_on_wins_and_losses () {
		Game.Start ("wait 4", "load 3");
		Loading_Manager LM = Game.Find<Loading_Manager> ();
		// The first win's restart shows no interstitial and the second shows one, after which the
		// win target is 3.
		string Win = Game.Do ("key Space", "wait 2.6", "click Button_Restart_Complete", "wait 1");
		Assert.DoesNotContain ("interstitial", Win);
		Assert.Contains ("AdMob: interstitial shown", Game.Do ("key Space", "wait 2.6", "click Button_Restart_Complete", "wait 1"));
		Assert.Equal (3, LM.TargetTotalPlayWin);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
		// F fails the level. Two restarts after a failure show no Unity Ads video and the third
		// does; after it the lose count is 0 and the ad type is Interstitial.
		Assert.DoesNotContain ("Unity Ads", Game.Do ("key F", "click Button_Restart_Fail", "wait 1", "key F", "click Button_Restart_Fail", "wait 1"));
		Assert.Contains ("Unity Ads: video shown", Game.Do ("key F", "click Button_Restart_Fail", "wait 1"));
		Assert.Equal (Loading_Manager.Ad_Type.Interstitial, LM.AdType);
		Assert.Equal (0, LM.CurrentTotalPlayLose);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
	}

	[Theory]
	[InlineData (1, 3, 2, false)]
	[InlineData (3, 1, 3, true)]
	public void Next_level_loads_the_next_or_sends_the_last_to_the_store (int Level, int Scene, int Selected, bool StoreRequest) {
		Game.Start ("wait 4");
		// Level 1's Next loads scene 3 with level 2 selected. Level 3, the last, goes to the menu
		// at index 1 with level 3 still selected and Level_Request set.
		Game.Level (Level, "key Space", "wait 2.6", "click Button_Next", "wait 1");
		Assert.Equal (Scene, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal (Selected, Game.Pref ("Selected_Level"));
		Assert.Equal (StoreRequest, Store_Script.Level_Request);
	}

	[Fact]
	public void Skipped_or_failed_videos_grant_nothing () {
		Game.Start ("wait 4");
		// After a skipped video the failure panel stays.
		Game.Level (1, "set Advertisement.videoResult Skipped", "key F", "click Button_Continue_Video");
		Assert.Contains ("T_Level_Failed", Game.Screen ());
		// After a failed video no extra shots are added, but Extra_Tracking still counts one
		// video.
		Game.Level (1, "set Advertisement.videoResult Failed");
		Game.Shot (0.2f);
		Game.Do ("click Button_Extra_Shots_Video");
		Assert.Contains ("Shots Remaining : 02", Game.Screen ());
		Assert.Equal (1, Game.Find<Extra_Tracking> ().Video_Count);
	}

	[Fact]
	public void AdMob_fallback_hands_extra_shots_and_the_continue_to_the_level () {
		Game.Start ("wait 4", "set Advertisement.isFilled false");
		Game.Level (1);
		// Without Unity Ads fill and before any AdMob request, no extra-shots button is offered.
		Game.Shot (0.1f);
		Assert.DoesNotContain ("Button_Extra_Shots_Video", Game.Screen ());
		Game.Level (1);
		Ad.RequestRewardBasedVideo ();
		Game.Shot (0.1f);
		Game.Do ("click Button_Extra_Shots_Video");
		// Once a request is made, the button adds 3 shots to the 2 left, giving 5; after a second
		// request, the continue adds 3 more, giving 8.
		Assert.Contains ("Shots Remaining : 05", Game.Screen ());
		Assert.Contains ("text T_Popup_Shots_Added: 3 shots added", Game.Screen ());
		Ad.RequestRewardBasedVideo ();
		Game.Do ("key F", "click Button_Continue_Video");
		Assert.Contains ("Shots Remaining : 08", Game.Screen ());
	}
}

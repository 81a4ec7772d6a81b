/*
 * These cases check the menu's rules: the splash's test mode, when the daily reward appears and
 * what each day pays, the doubling video and its AdMob fallback, the version notice, the exit
 * button and the moving decorations. Where a rule depends on stored values, the case writes the
 * prefs before its first wait, so the menu reads them when it loads. Game.Start is called again
 * partway through some cases to try a second setup in a clean world.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules under the splash, the daily reward, the menu's videos and the kept objects.</summary>
public class MenuRuleTests {

	[Fact]
	public void Test_mode_waits_for_its_button_and_GoToMain_loads_on_its_own () {
		// In test mode the splash is still up after five seconds, and Button_Tester_2 refuses a
		// click even right after Button_Tester_1 has been clicked.
		Game.Start ("set GoToMainMenu.isTestMode true", "wait 5");
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Assert.Contains ("Button_Tester_2 is not interactable", Game.Do ("click Button_Tester_1", "click Button_Tester_2"));
		Game.Do ("wait 3.5");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);

		// GoToMain added on its own loads the menu within a tenth of a second.
		Game.Start ("add GoToMainMenu GoToMain", "wait 0.1");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}

	[Theory]
	[InlineData (1, 12, 31, true)]
	[InlineData (0, -1, 31, true)]
	[InlineData (0, 0, 1, true)]
	[InlineData (0, 0, 0, false)]
	public void Reward_shows_for_a_later_year_month_or_day_only (int YearsBack, int Month, int DaysBack, bool Shows) {
		// The stored reward date is set before the first frame: one year back in December, one
		// month back, or one day back shows the reward, while today's date shows the banner
		// instead.
		Game.Start ();
		DateTime Today = DateTime.Today;
		Game.Pref ("RewardYear", Today.Year - YearsBack);
		Game.Pref ("RewardMonth", Month > 0 ? Month : Today.Month + Month);
		Game.Pref ("RewardDay", Today.Day - DaysBack);
		Game.Pref ("CurrentVersion", 0);
		string Shown = Game.Do ("wait 4", "screen");
		Assert.Equal (Shows, Shown.Contains ("button Button_Collect"));
		Assert.Equal (!Shows, Shown.Contains ("AdMob: banner shown"));
	}

	[Fact]
	public void Reward_days_show_collected_current_and_next () {
		Game.Start ();
		Game.Pref ("CollectedRewards", 2);
		Game.Do ("wait 4");
		DailyRewardManager Daily = Game.Find<DailyRewardManager> ();
		// With two days collected, index 1 shows the inactive colour and coin, index 2 (day three)
		// is current, and the later days are active; collecting day three pays 150.
		Assert.Equal (Daily.ColTBGInActive, Daily.RewardButtons [1].ImBG.color);
		Assert.Equal (Daily.SCoinInActive, Daily.RewardButtons [1].ImCoin.sprite);
		Assert.Equal (Daily.ColTBGCurrent, Daily.RewardButtons [2].ImBG.color);
		Assert.Equal (Daily.ColTextActive, Daily.RewardButtons [3].TxtReward.color);
		Assert.Equal (Daily.ColTBGActive, Daily.RewardButtons [4].ImBG.color);
		Game.Do ("click Button_Collect");
		Assert.Equal (150, Game.Pref ("Credits"));
	}

	[Fact]
	public void Five_or_more_collected_gives_the_fifth_reward_each_day () {
		Game.Start ();
		// Seven collected keeps index 4, the fifth day, as current. Doubling gives 600, so that
		// day pays 300, and analytics logs reward day 8.
		Game.Pref ("CollectedRewards", 7);
		Game.Do ("wait 4");
		DailyRewardManager Daily = Game.Find<DailyRewardManager> ();
		Assert.Equal (Daily.ColTBGInActive, Daily.RewardButtons [3].ImBG.color);
		Assert.Equal (Daily.ColTBGCurrent, Daily.RewardButtons [4].ImBG.color);
		Assert.Equal (0, Game.Pref ("Credits"));
		Game.Do ("click Button_Double_Video");
		Assert.Equal (600, Game.Pref ("Credits"));
		Assert.Contains ("DailyReward | Doubled |  | 5", Analytics.Events);
		Assert.Contains ("DailyRewards_FivePlus | RewardDay |  | 8", Analytics.Events);
	}

	[Fact]
	public void Doubling_needs_a_finished_video_or_the_AdMob_fallback () {
		// A skipped Unity Ads video neither pays nor counts a collection.
		Game.Start ("wait 4", "set Advertisement.videoResult Skipped", "click Button_Double_Video");
		Assert.Equal (0, Game.Pref ("Credits"));
		Assert.Equal (0, Game.Pref ("CollectedRewards"));

		// Without Unity Ads fill, twelve seconds let the AdMob rewarded video load. Watching it
		// pays 100, day one's 50 doubled, and clears both request flags.
		Game.Start ("set Advertisement.isFilled false", "wait 12");
		Assert.True (Ad.isAdmobRewardedLoaded);
		Assert.Contains ("AdMob: rewarded video shown", Game.Do ("click Button_Double_Video"));
		Assert.Equal (100, Game.Pref ("Credits"));
		Assert.False (Ad.isRewardedVideoRequested);
		Assert.False (Ad.isAdmobRewardedLoaded);
	}

	[Fact]
	public void Update_notice_shows_after_a_version_change_and_stores_it () {
		Game.Start ("wait 4");
		// The first run stores version 1 as a float. Raising Application.version to 1.1 and
		// reloading puts the update notice ahead of the reward, and OK stores 1.1.
		Assert.Equal (1f, PlayerPrefs.GetFloat ("CurrentVersion"));
		Game.Do ("set Application.version 1.1", "load 1");
		string Shown = Game.Screen ();
		Assert.Contains ("button Button_Update_OK", Shown);
		Assert.DoesNotContain ("Button_Collect", Shown);
		Assert.Contains ("button Button_Collect", Game.Do ("click Button_Update_OK", "screen"));
		Assert.Equal (1.1f, PlayerPrefs.GetFloat ("CurrentVersion"));
	}

	[Fact]
	public void AdMob_video_is_requested_only_when_Unity_Ads_has_none () {
		// With Unity Ads filled, no AdMob request is made within twelve seconds.
		Game.Start ("wait 12");
		Assert.False (Ad.isRewardedVideoRequested);

		// Without fill there is still no request at ten seconds, yet two seconds later the credits
		// video pays 100 through the fallback.
		Game.Start ("set Advertisement.isFilled false", "wait 10");
		Assert.False (Ad.isRewardedVideoRequested);
		Game.Do ("wait 2", "click Button_Video_Credits");
		Assert.Equal (100, Game.Pref ("Credits"));
		Assert.Contains ("text T_Popup_Credits_Added: 100 credits added", Game.Screen ());
	}

	[Fact]
	public void Exit_button_shows_once_visited () {
		Game.Start ("wait 4");
		// The flag is set directly before the reload so the menu reads it when it loads.
		Detect_Exit_Button.isVisited = true;
		Assert.Contains ("button Button_Exit", Game.Do ("load 1", "screen"));
	}

	[Fact]
	public void Menu_decorations_bob_and_scroll () {
		Game.Start ("wait 4");
		// Forty samples taken 0.1 seconds apart cover four seconds. The flag's height must reach
		// about 0.5 and 1.5 without going past them, and the water's offset must pass 0.9 while
		// never leaving 0 to 1.02.
		float Low = 9f, High = -9f, Scrolled = 0f;
		for (int i = 0; i < 40; i++) {
			Game.Do ("wait 0.1");
			float Y = GameObject.Find ("Flag").transform.position.y;
			Low = Math.Min (Low, Y);
			High = Math.Max (High, Y);
			float Offset = GameObject.Find ("Water").GetComponent<Renderer> ().material.mainTextureOffset.x;
			Assert.InRange (Offset, 0f, 1.02f);
			Scrolled = Math.Max (Scrolled, Offset);
		}
		Assert.True (Scrolled > 0.9f);
		Assert.InRange (Low, 0.5f, 0.52f);
		Assert.InRange (High, 1.48f, 1.5f);
	}
}

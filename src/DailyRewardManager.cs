using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyRewardManager : MonoBehaviour {

	public int TodayDay;
	public int TodayMonth;
	public int TodayYear;
	public int RewardDay;
	public int RewardMonth;
	public int RewardYear;
	public int CollectedRewards;
	public GameObject DailyRewardPoup;

	public List<DailyRewardButton>RewardButtons = new List<DailyRewardButton>();

	//Reward to give
	public int RewardToGive = 0;

	//Rewarded
	public bool isDoubled;
	public GameObject PoupupRewardDoubled;


	public static bool isRequested = false;


	//Update
	public GameObject UpdatePopup;

	//Reward button appearance
	public Color ColTextActive;
	public Color ColTextInactive;
	public Color ColTBGActive;
	public Color ColTBGInActive;
	public Color ColTBGCurrent;
	public Sprite SCoinActive;
	public Sprite SCoinInActive;
	public Sprite SActive;
	public Sprite SInActive;

	void Start () {
		DailyRewardPoup.SetActive (false);
		PoupupRewardDoubled.SetActive (false);
		TodayDay = System.DateTime.Today.Day;
		TodayMonth = System.DateTime.Today.Month;
		TodayYear = System.DateTime.Today.Year;

		RewardDay = PlayerPrefs.GetInt("RewardDay", 1);
		RewardMonth = PlayerPrefs.GetInt("RewardMonth", 1);
		RewardYear = PlayerPrefs.GetInt("RewardYear", 2017);

		CollectedRewards = PlayerPrefs.GetInt("CollectedRewards", 0);

		print (PlayerPrefs.GetFloat ("CurrentVersion", 0f));

		// The update notice shows only when a version was stored before and it is older than the
		// running build; otherwise (a first install reads 0) the running version is stored and the
		// reward check follows at once. With the notice, the check waits until it is dismissed.
		if (PlayerPrefs.GetFloat ("CurrentVersion", 0f) < float.Parse (Application.version) && PlayerPrefs.GetFloat ("CurrentVersion", 0f) != 0f) {
			UpdatePopup.SetActive (true);
		} else {
			UpdatePopup.SetActive (false);
			PlayerPrefs.SetFloat ("CurrentVersion", float.Parse (Application.version));
			PlayerPrefs.Save ();
			CompareDates ();
		}


	} //Start


	public void OnUpdaetPopup_OK () {
		UpdatePopup.SetActive (false);
		PlayerPrefs.SetFloat ("CurrentVersion", float.Parse(Application.version));
		PlayerPrefs.Save ();
		CompareDates ();
	} //OnUpdatePopup_OK

	/// <summary>
	/// A later year or month alone is enough to show the reward. Within the same year and month,
	/// only a later day counts, so the same day falls through to the banner.
	/// </summary>
	void CompareDates () {
		if (TodayYear > RewardYear) { //If years are different
			ShowDailyRewardPopup ();
		} else if (TodayMonth > RewardMonth) { //If months are different
			ShowDailyRewardPopup ();
		} else if (TodayDay > RewardDay) { //If days are different
			ShowDailyRewardPopup ();
		} else {
			BannerAfterDoubleReward ();
		}
	} //CompareDates

	/// <summary>
	/// Only today's reward is chosen here; its credits are added when it is collected. Doubling
	/// adds the same amount a second time.
	/// </summary>
	void ShowDailyRewardPopup() {
		// Up to four collected rewards, the button whose DayValue is one past the count is
		// today's. From five onward the fifth button is offered again each day.
		if (CollectedRewards <= 4) {
			for (int i = 0; i < RewardButtons.Count; i++) {
				if (RewardButtons [i].DayValue <= CollectedRewards) {
					RewardButtons [i].CollectedReward ();
				} else if (RewardButtons [i].DayValue == (CollectedRewards + 1)) {
					RewardButtons [i].CurrentReward ();
					RewardToGive = RewardButtons [i].RewardValue;
					RewardCollectDay = RewardButtons [i].DayValue;
				} else if (RewardButtons [i].DayValue > (CollectedRewards + 1)) {
					RewardButtons [i].NextReward ();
				}
			}
		} else { //All rewards are unlocked, start all over again
			RewardButtons [0].CollectedReward ();
			RewardButtons [1].CollectedReward ();
			RewardButtons [2].CollectedReward ();
			RewardButtons [3].CollectedReward ();
			RewardButtons [4].CurrentReward ();
			RewardToGive = RewardButtons [4].RewardValue;
			RewardCollectDay = RewardButtons [4].DayValue;
		}
		//Show the buttons
		DailyRewardPoup.SetActive (true);
	} //ShowDailyRewardPopup

	//================= COLLECT DAILY REWARD ================
	private int RewardCollectDay;


	/// <summary>
	/// The stored date becomes today, so CompareDates will not show the popup again until a later
	/// date.
	/// </summary>
	public void CollectDailyReward(bool FromDoubled) {
		CollectedRewards ++;
		PlayerPrefs.SetInt ("Credits", PlayerPrefs.GetInt ("Credits", 0) + RewardToGive);
		PlayerPrefs.SetInt ("CollectedRewards", CollectedRewards);
		PlayerPrefs.SetInt ("RewardDay", TodayDay);
		PlayerPrefs.SetInt ("RewardMonth", TodayMonth);
		PlayerPrefs.SetInt ("RewardYear", TodayYear);
		PlayerPrefs.Save ();
		//=========== LOG RETENTION ===========
		if (CollectedRewards >= 5) {
			AnalyticsManager.LogEvent_GA ("DailyRewards_FivePlus", "RewardDay", CollectedRewards);
		}
		///=================================================
		DailyRewardPoup.SetActive (false);

		if (!FromDoubled) {
			AnalyticsManager.LogEvent_GA ("DailyReward", "Collected", RewardCollectDay);
		}
		// isDoubled is never reset here, so every later collect in this session also adds the
		// bonus.
		if (isDoubled) {
			PlayerPrefs.SetInt ("Credits", PlayerPrefs.GetInt ("Credits", 0) + RewardToGive);
			PlayerPrefs.Save ();
			PoupupRewardDoubled.SetActive (true);
		} else {
			BannerAfterDoubleReward ();
		}
	} //CollectDailyReward

	//================= REWARD DOUBLED =====================
	public void OnRewardDoubled() {
		isDoubled = true;
		CollectDailyReward (true);
		AnalyticsManager.LogEvent_GA ("DailyReward", "Doubled", RewardCollectDay);
		AnalyticsManager.LogEvent_GA ("RewardedVideo", "DailyReward", "RewardDoubled");
	} //OnRewardDoubled

	public void BannerAfterDoubleReward() {
		// With no stored value the key reads 0, which counts as not purchased.
		if (PlayerPrefs.GetInt ("Purchase_No_Ads") == 0) {
			Ad.Show_Banner ();
		}
	} //BannerAfterDoubleReward
		

} //Class

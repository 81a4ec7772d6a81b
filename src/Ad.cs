/*
 * Wraps Google Mobile Ads for a banner, an interstitial and a rewarded video. Requesting the
 * rewarded video sets a flag and subscribes the load and reward handlers. Show stores a location
 * string, and when the reward arrives OnRewarded uses it to call the GiveReward_ method on the
 * matching VideoAd_For_ component in the scene. The banner and the interstitial are created on
 * first use.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob: the banner, the interstitial (its close runs UI_Manager.OnAdClosed) and the rewarded
/// video, whose reward goes by location to the matching GiveReward_ method.
/// </summary>
public static class Ad {

	public static bool isRewardedVideoRequested;
	public static bool isAdmobRewardedLoaded;

	static string Reward_Location;
	static BannerView Banner;
	static InterstitialAd Interstitial;

	public static void RequestRewardBasedVideo () {
		isRewardedVideoRequested = true;
		RewardBasedVideoAd Video = RewardBasedVideoAd.Instance;
		// Each handler is removed before it is added, so repeated requests never stack handlers
		// and one reward gives one call.
		Video.OnAdLoaded -= OnRewardedLoaded;
		Video.OnAdLoaded += OnRewardedLoaded;
		Video.OnAdRewarded -= OnRewarded;
		Video.OnAdRewarded += OnRewarded;
		Video.LoadAd (new AdRequest (), "admob-rewarded");
	}

	static void OnRewardedLoaded (object Sender, EventArgs Args) {
		isAdmobRewardedLoaded = true;
	}

	public static void Show_AdMobRewardedVideo (string Location) {
		Reward_Location = Location;
		RewardBasedVideoAd.Instance.Show ();
		// Both flags are cleared once the ad is shown, so a new request is needed before the next
		// show.
		isRewardedVideoRequested = false;
		isAdmobRewardedLoaded = false;
	}

	static void OnRewarded (object Sender, Reward Args) {
		// A location that matches none of the four does nothing. A match needs an active component
		// of that type in the scene.
		if (Reward_Location == "Continue_After_Fail") {
			UnityEngine.Object.FindObjectOfType<VideoAd_For_ContinueWith> ().GiveReward_ContinueWith ();
		} else if (Reward_Location == "DailyBonus") {
			UnityEngine.Object.FindObjectOfType<VideoAd_For_DailyBonus> ().GiveReward_DoubleReward ();
		} else if (Reward_Location == "Credits") {
			UnityEngine.Object.FindObjectOfType<VideoAd_For_ExtraCredits> ().GiveReward_ExtraCredits ();
		} else if (Reward_Location == "Shots") {
			UnityEngine.Object.FindObjectOfType<VideoAd_For_ExtraShots> ().GiveReward_ExtraShots ();
		}
	}

	public static void Show_Banner () {
		if (Banner == null) {
			Banner = new BannerView ("admob-banner");
		}
		Banner.Show ();
	}

	public static void Hide_Banner () {
		if (Banner != null) {
			Banner.Hide ();
		}
	}

	public static void ShowInterstitial_Ad () {
		if (Interstitial == null) {
			Interstitial = new InterstitialAd ("admob-interstitial");
			Interstitial.OnAdClosed += OnInterstitialClosed;
		}
		if (!Interstitial.IsLoaded ()) {
			Interstitial.LoadAd (new AdRequest ());
		}
		Interstitial.Show ();
	}

	static void OnInterstitialClosed (object Sender, EventArgs Args) {
		// The interstitial is loaded again after each close, and the UI_Manager is then told the
		// ad is gone.
		Interstitial.LoadAd (new AdRequest ());
		UnityEngine.Object.FindObjectOfType<UI_Manager> ().OnAdClosed ();
	}
}

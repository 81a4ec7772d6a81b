// Stand-in for the AdMob service (GoogleMobileAds.Api), only what the game's Ad class calls: a
// banner with a visible flag, an interstitial and a rewarded video that load at once and, when
// shown, raise their rewarded and closed events at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest { }

	public class Reward : EventArgs
	{
		public string Type = "coins";
		public double Amount = 1;
	}

	public class BannerView
	{
		public bool visible;
		public BannerView (string adUnitId) { }
		public void Show () { visible = true; Console.WriteLine ("AdMob: banner shown"); }
		public void Hide () { visible = false; Console.WriteLine ("AdMob: banner hidden"); }
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd (string adUnitId) { }
		public void LoadAd (AdRequest request) { loaded = true; }
		public bool IsLoaded () { return loaded; }

		public void Show ()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine ("AdMob: interstitial shown");
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd ();
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd (AdRequest request, string adUnitId)
		{
			loaded = true;
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}

		public bool IsLoaded () { return loaded; }

		public void Show ()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine ("AdMob: rewarded video shown");
			OnAdRewarded?.Invoke (this, new Reward ());
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}
}

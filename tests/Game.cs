using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as the example's loop does: a new world with its own empty prefs
/// folder, then typed commands, with what they print handed back. A script error fails the test.
/// </summary>
static class Game {

	public static string Start (params string[] Commands) {
		Ad.isRewardedVideoRequested = false;
		Ad.isAdmobRewardedLoaded = false;
		Instantiate_Environment.isLoaded = false;
		Detect_Exit_Button.isVisited = false;
		Store_Script.Level_Request = false;
		Advertisement.isFilled = true;
		Advertisement.videoResult = ShowResult.Finished;
		Billing.paid = false;
		Analytics.Events.Clear ();
		Host.Start (Path.Combine (Path.GetTempPath (), "minigolf-tests", Guid.NewGuid ().ToString ("N")));
		return Do (Commands);
	}

	public static string Do (params string[] Commands) {
		StringWriter Output = new StringWriter ();
		TextWriter Before = Console.Out;
		Console.SetOut (Output);
		try {
			foreach (string C in Commands) {
				Host.Do (C);
			}
		} finally {
			Console.SetOut (Before);
		}
		Assert.Empty (Engine.Errors);
		return Output.ToString ();
	}

	public static string Screen () { return Do ("screen"); }

	/// <summary>From the menu into level N's gameplay screen, buttons chosen, walkthrough skipped.</summary>
	public static string Level (int N, params string[] Then) {
		Do ("level " + N, "load 3", "click Button_Skip", "click Button_First_Buttons");
		return Do (Then);
	}

	public static string Shot (float Power) {
		return Do ("slide Slider_Right " + Power.ToString (System.Globalization.CultureInfo.InvariantCulture), "click Button_Shoot_Right", "wait 4");
	}

	public static int Pref (string Key) { return PlayerPrefs.GetInt (Key); }

	public static void Pref (string Key, int Value) {
		PlayerPrefs.SetInt (Key, Value);
		PlayerPrefs.Save ();
	}

	public static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	/// <summary>Serves track 1 under another level number, for the rules that hang on the level.</summary>
	public static void AliasTrack (int N) {
		Engine.RegisterResource ("Track_" + N, () => (GameObject)Resources.Load ("Track_1"));
	}
}

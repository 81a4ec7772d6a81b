// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad is fetched or shown: two
// public settings say whether ads fill and how a shown video ends, and Show answers at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public enum PlacementState { Ready, NotAvailable, Disabled, Waiting, NoFill }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Whether the ad network has an ad for every placement (no: NotAvailable).</summary>
		public static bool isFilled = true;

		/// <summary>How a shown video ends.</summary>
		public static ShowResult videoResult = ShowResult.Finished;

		public static bool IsReady () { return isFilled; }
		public static bool IsReady (string placementId) { return isFilled; }

		public static PlacementState GetPlacementState (string placementId) { return isFilled ? PlacementState.Ready : PlacementState.NotAvailable; }

		public static void Show (string placementId, ShowOptions showOptions)
		{
			ShowResult result = isFilled ? videoResult : ShowResult.Failed;
			Console.WriteLine ("Unity Ads: " + placementId + " shown, " + result);
			showOptions?.resultCallback?.Invoke (result);
		}
	}
}

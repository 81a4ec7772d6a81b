using UnityEngine;

/// <summary>
/// The number of playable levels: tracks "Track_1", "Track_2", ... are counted up to the first
/// that is missing.
/// </summary>
public class MaximumLevelManager {

	public static int MaxTotalLevels {
		get {
			int Count = 0;
			while (Resources.Load ("Track_" + (Count + 1).ToString ()) != null) {
				Count++;
			}
			return Count;
		}
	}
}

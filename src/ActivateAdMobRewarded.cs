/*
 * Once CheckAfter seconds pass, each frame checks whether the rewardedVideo placement is
 * unavailable or unfilled and, if Ad.isRewardedVideoRequested is false, calls
 * Ad.RequestRewardBasedVideo and disables itself.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ActivateAdMobRewarded : MonoBehaviour {

	public bool StartCheck;
	public float CheckAfter = 8f;
	// Use this for initialization
	void Start () 
	{
		StartCheck = false;
		Invoke ("StartChecking", CheckAfter);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (StartCheck) {
			if (Advertisement.GetPlacementState ("rewardedVideo") == PlacementState.NotAvailable || Advertisement.GetPlacementState ("rewardedVideo") == PlacementState.NoFill) {
				if (!Ad.isRewardedVideoRequested) {
					Ad.RequestRewardBasedVideo ();
					StartCheck = false;
					// Disabling stops Update, so this component makes at most one request.
					enabled = false;
				}
			}
		}
	}

	void StartChecking()
	{
		StartCheck = true;
	}
}

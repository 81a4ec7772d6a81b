using UnityEngine;

/// <summary>
/// Set on each track prefab: how many shots the level gives.
/// </summary>
public class Level_Details : MonoBehaviour {

	public int Max_Hits;
}

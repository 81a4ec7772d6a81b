using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Holds ad-availability flags and a log text for inspection; it has no behaviour of its own.
/// </summary>
public class Testing_Log : MonoBehaviour {

	public Text T_Log;

	public bool isUnityAdAvailable;
	public bool isAdMobAdAvailable;

	public bool isAdMobRequested;

	public string UnityAdStatus;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

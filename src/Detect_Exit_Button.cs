/*
 * Shows ExitButton at start only if the static isVisited flag is already set.
 */
using UnityEngine;

public class Detect_Exit_Button : MonoBehaviour {

	public GameObject ExitButton;
	public static bool isVisited = false;

	void Start () {
		if (isVisited == false) {
			ExitButton.SetActive (false);
		} else {
			ExitButton.SetActive (true);
		}
	}
	
}

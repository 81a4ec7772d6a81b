/*
 * Shows the settings panel when OpenSettings is called.
 */
using UnityEngine;

public class SettingsCanvas : MonoBehaviour {

	public GameObject Panel_Settings;

	public void OpenSettings () {
		Panel_Settings.SetActive (true);
	}
}

using UnityEngine;

public class SettingsManager : MonoBehaviour {

	// 0 buttons, 1 swipe; Input_Control reads it on the next level start.
	public void OnControlsChanged (int Type) {
		PlayerPrefs.SetInt ("InputType", Type);
		PlayerPrefs.Save ();
	}

	public void SetSide_Right () {
		PlayerPrefs.SetInt ("ControlSide", 1);
		PlayerPrefs.Save ();
	}
}

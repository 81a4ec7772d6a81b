/*
 * Debug overlay toggled by a three-finger touch or a Backspace release. It lists recorded
 * time-trial attempts for levels 1 to 150 and is rebuilt every 0.5 s, starting 2 s in, even while
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTrial_Test : MonoBehaviour {

	public bool IsChecked;
	public GameObject Obj;
	public Text T;

	void Start () {
		Obj.SetActive (false);
		InvokeRepeating ("UpdateDetails", 2f, 0.5f);
	}

	void Update () {
		if (Input.touchCount == 3 || Input.GetKeyUp (KeyCode.Backspace)) {
			// IsChecked makes a held gesture toggle only once, until a frame without the gesture
			// clears it.
			if (IsChecked == false) {
				IsChecked = true;
				SwitchObj ();
			}
		} else {
			IsChecked = false;
		}
	} //Update

	void SwitchObj () {
		Obj.SetActive (!Obj.activeSelf);
	} //SwtichObj

	void UpdateDetails () {
		T.text = "Time Trial Mode Statistics : " + 
			"\n\n";

		for (int i = 1; i <= 150; i++) {
			string ItemName = string.Empty;
			// Labels are padded to three digits: 7 gives "Level 007", 42 gives "Level 042".
			if (i < 10) {
				ItemName = "Level 00" + i.ToString ();
			} else if (i > 9 && i < 100) {
				ItemName = "Level 0" + i.ToString ();
			} else {
				ItemName = "Level " + i.ToString ();
			}
			T.text += ItemName + " : ";
			int Attempts = PlayerPrefs.GetInt ("TimeTrialAttempts_" + i.ToString (), 0);
			if (Attempts == 0) {
				T.text += "N/A";
			} else {
				T.text += "| ";
				// Attempts are numbered from 1 up to the stored count, and each time is shown to
				// two decimals.
				for (int j = 1; j <= Attempts; j++) {
					string Timer = PlayerPrefs.GetFloat ("TimeTrialAttempt_Level_" + i.ToString () + "_Attempt_" + j.ToString ()).ToString ("F2");
					T.text += Timer + " | ";
				}
			}
			// No newline after the last level.
			if (i != 150) {
				T.text += "\n";
			}
		}
	}
}

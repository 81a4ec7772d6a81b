using UnityEngine;

/// <summary>
/// Beside UI_Manager: until a control scheme is chosen it shows the first-controls popup, then the
/// shoot instruction until the first shot.
/// </summary>
public class Instruction_Manager : MonoBehaviour {

	public bool isInstructionShowing;
	public GameObject Instruction_Shoot;

	public void CheckForInstructions () {
		if (PlayerPrefs.GetInt ("FirstControls", 0) == 0) {
			GetComponent<UI_Manager> ().PopupFirstControls.SetActive (true);
			isInstructionShowing = true;
		} else if (PlayerPrefs.GetInt ("Instructions_Shoot", 0) == 0) {
			Instruction_Shoot.SetActive (true);
			isInstructionShowing = true;
		}
	}

	public void OnClick_Shoot () {
		Instruction_Shoot.SetActive (false);
		isInstructionShowing = false;
		PlayerPrefs.SetInt ("Instructions_Shoot", 1);
		PlayerPrefs.Save ();
	}
}

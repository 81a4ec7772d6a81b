/*
 * When a "ball"-tagged collider enters, it finishes the level. It disables Blocking_Prevention,
 * marks the Cam_UI object's Input_Control completed, opens the level-complete panel and stops
 * input. It then plays this object's sound, schedules the applause and deactivates itself.
 */
using UnityEngine;

public class End_Trigger : MonoBehaviour {

	public GameObject Audio_Applause;
	AudioSource Sound_App;
	public Blocking_Prevention BPr;

	void Start () {
		BPr = FindObjectOfType<Blocking_Prevention> ();
		// The applause source lives on a separate spawned object, so deactivating this one doesn't
		// deactivate it.
		GameObject A = Instantiate (Audio_Applause, Vector3.zero, Quaternion.identity) as GameObject;
		Sound_App = A.GetComponent<AudioSource>();
	}

	void OnTriggerEnter (Collider C) {
		if (C.gameObject.tag == "ball") {
			BPr.IsActive = false;
			GameObject G = GameObject.FindWithTag ("Cam_UI");
            G.GetComponent<Input_Control>().IsCompleted = true;
            G.GetComponent<UI_Manager>().Open_Panel_Level_Completed ();
			G.GetComponent<Input_Control> ().enabled = false;
			// Volume is read at play time and follows the current setting; it is 0 if never saved.
			GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("AudioVolume");
			GetComponent<AudioSource> ().Play ();
			Invoke ("Play_Applause", 0.2f);
			gameObject.SetActive (false);
		}
	} //Trigger_Enter

	void Play_Applause () {
		Sound_App.volume = PlayerPrefs.GetFloat ("AudioVolume");
		Sound_App.Play ();
	} //Play_Applause
}

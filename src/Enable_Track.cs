/*
 * Spawns the track prefab from Resources and passes its LD to UM and its spline to SA. A physics
 * test loads "Track_Test"; otherwise it loads "Track_" plus the saved level, default 1, so level 3
 * loads "Track_3".
 */
using UnityEngine;

public class Enable_Track : MonoBehaviour {

	public int Selected_Track;
	public SplineAnimator SA;
	public UI_Manager UM;
	Transform T;

	void Awake () {
		if (FindObjectOfType<Input_Control> ().isPhysicsTest == true) {
			GameObject G = Instantiate (Resources.Load ("Track_Test")) as GameObject;
			UM.LD = G.GetComponent<Track_Data> ().LD;
			SA.spline = G.GetComponent<Track_Data> ().S;
		} else {
			Selected_Track = PlayerPrefs.GetInt ("Selected_Level", 1);
			GameObject G = Instantiate (Resources.Load ("Track_" + Selected_Track.ToString ())) as GameObject;
			UM.LD = G.GetComponent<Track_Data> ().LD;
			SA.spline = G.GetComponent<Track_Data> ().S;
		}
	} //Awake
}

/*
 * Ticking Set_Position moves the object to the world point saved under "X_", "Y_" and "Z_" plus
 * its name; missing keys give 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Set_My_Position : MonoBehaviour {

	public bool Set_Position;

	// Update is called once per frame
	void Update () {
		if (Set_Position) {
			transform.position = new Vector3 (PlayerPrefs.GetFloat ("X_" + name),
				PlayerPrefs.GetFloat ("Y_" + name),
				PlayerPrefs.GetFloat ("Z_" + name));
			print (name + " Position Set!!");
			Set_Position = false;
			this.enabled = false;
		}
	}
}

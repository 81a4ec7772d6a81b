/*
 * Moves forward along local Z while Start_Scaning is set. The first downward ray hit saves its
 * point under "X_", "Y_" and "Z_" plus the current Obj entry's name, stops scanning and advances
 * to the next entry. Both Start_Scaning and Found_Edge must be reset before another entry can be
 * saved; after the last entry it disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Edge_Scanner : MonoBehaviour {

	public float Speed;
	public List<Transform> Obj = new List<Transform>();
	public bool Start_Scaning;
	public bool Found_Edge;
	RaycastHit H;
	public int Current_Obj;

	void Update () {
		if (Start_Scaning) {
			transform.Translate (0f, 0f, Speed * Time.deltaTime);
			if (Found_Edge == false) {
				if (Physics.Raycast (transform.position, Vector3.down, out H)) {
					print ("Found the edge. Object Position Saved");
					Found_Edge = true;
					PlayerPrefs.SetFloat ("X_" + Obj [Current_Obj].name, H.point.x);
					PlayerPrefs.SetFloat ("Y_" + Obj [Current_Obj].name, H.point.y);
					PlayerPrefs.SetFloat ("Z_" + Obj [Current_Obj].name, H.point.z);
					Start_Scaning = false;
					Current_Obj++;
					if (Current_Obj == Obj.Count) {
						print ("All objects positions are saved for current set");
						this.enabled = false;
					}
				}
			}
		}
	}
}

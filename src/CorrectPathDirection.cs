/*
 * Editor tool that reverses a chain of path nodes. It gathers them by name or takes a hand-filled
 * list, swaps their local positions end for end, and renames them to two-digit indices. Start
 * disables it, so it runs one pass each time it is re-enabled, then clears its lists and disables
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CorrectPathDirection : MonoBehaviour {

	public List<Transform> Objs = new List<Transform>();
	public List<Vector3> LocalPos = new List<Vector3>();

	public int TotalNodes;
	public bool ManualObjs; //Should the objects on the path be added manually?
	public bool AwakwardNumbers; //Is the point name awkward?
	void Start () {
		this.enabled = false;
	}

	void Update () {
		if (!ManualObjs) {
			// Node 0 is "0000"; for i from 1 to TotalNodes it tries "0000 (i)", then "0001 (i)".
			if (AwakwardNumbers) {
				Objs.Add (GameObject.Find ("0000").transform);
				for (int i = 1; i <= TotalNodes; i++) {
					GameObject Obj = null;
					string Name = string.Empty;
					Name = "0000 (" + i.ToString () + ")";
					Obj = GameObject.Find (Name);
					if (Obj) {
						Objs.Add (Obj.transform);
					} else {
						Name = "0001 (" + i.ToString () + ")";
						Obj = GameObject.Find (Name);
						if (Obj) {
							Objs.Add (Obj.transform);
						}
					}
				}
			} else {
				for (int i = 0; i < TotalNodes; i++) {
					GameObject Obj = null;
					string Name = string.Empty;
					// Four-digit names for i below 100: 7 gives "0007", 12 gives "0012".
					if (i < 10) {
						Name = "000" + i.ToString ();
					} else {
						Name = "00" + i.ToString ();
					}
					Obj = GameObject.Find (Name);
					if (Obj) {
						Objs.Add (Obj.transform);
					}
				}
			}
		} else {
			if (Objs.Count == 0) {
				ManualObjs = false;
				TotalNodes = 0;
				print ("Objects not assigned");
				this.enabled = false;
			}
		}
			
		// All positions are cached before any move, because the next loop overwrites them in
		// place.
		for (int i = 0; i < Objs.Count; i++) {
			LocalPos.Add (Objs [i].localPosition);
			Objs [i].gameObject.name = (500 + i).ToString ();
		}
		for (int i = 0; i < Objs.Count; i++) {
			// Node Count-1-i takes node i's original position; with 5 nodes, node 4 gets node 0's.
			// Node i is then renamed to its two-digit index.
			Objs [(Objs.Count - (i + 1))].localPosition = LocalPos [i];
			if (i < 10) {
				Objs [i].gameObject.name = "0" + i.ToString ();
			} else {
				Objs [i].gameObject.name = i.ToString ();
			}
		}
		print ("Done");
		Objs.Clear ();
		LocalPos.Clear ();
		ManualObjs = false;
		TotalNodes = 0;
		this.enabled = false;
	}
}

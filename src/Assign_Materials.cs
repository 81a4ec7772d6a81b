/*
 * In the editor, while Set_Mat is ticked, every child MeshRenderer is given Mat each frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Assign_Materials : MonoBehaviour {

	public MeshRenderer[] Objs;
	public bool Set_Mat;
	public Material Mat;

	// Update is called once per frame
	void Update () {
		if (Set_Mat) {
			Objs = GetComponentsInChildren<MeshRenderer> ();
			foreach (MeshRenderer M in Objs) {
				M.material = Mat;
			}
		}
	}
}

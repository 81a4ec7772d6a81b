/*
 * When enabled, re-parents Obj to Target, making it Target's last, front-most child.
 */
using UnityEngine;

public class BringPanelInFront : MonoBehaviour {
	
	public Transform Obj;
	public Transform Target;
	void Awake () {
		enabled = false;
	}

	void Start () {
		Obj.SetParent (null);
		Obj.SetParent (Target);
	}
}

/*
 * Start collects BoxColliders one at a time. Each found collider's object is deactivated so the
 * next FindObjectOfType skips it, and the search repeats every 0.02 s until none is found. While
 * the component stays enabled, Update destroys one listed collider per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Destroy_Objects : MonoBehaviour {

	public string Obj_Name;
	public List<BoxCollider> Objs = new List<BoxCollider>();
	public BoxCollider Obj;
	public int L;


	void Start () {
		L = 0;
		Destroy_Component ();
	}

	void Update () {
		if (L < Objs.Count) {
			DestroyImmediate (Objs [L], true);
			L++;
		} else {
			print ("All Components Destroyed");
		}
	}

	void Destroy_Component () {
		Obj = GameObject.FindObjectOfType<BoxCollider> ();
		if (Obj) {
			print ("Component is being added from : " + Obj.name);
			Objs.Add (Obj);
			Obj.gameObject.SetActive (false);
			Invoke ("Destroy_Component", 0.02f);
		} else {
			CancelInvoke ("Destroy_Component");
			print ("Object not found");
			this.enabled = false;
		}
	} //Destroy_Component
}

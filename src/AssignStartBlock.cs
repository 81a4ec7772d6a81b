/*
 * Editor-time tool that finds the object named "startposition" and walks up to three parents to
 * find an ancestor whose name contains "Start". It moves the start point under that ancestor and
 * spawns a copy of Piece there with the stored local position, rotation and scale. Start disables
 * the component, so each pass runs once when it is re-enabled, then it disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssignStartBlock : MonoBehaviour {

	public GameObject Piece;
	public Transform StartObj;

	public Vector3 LocalPos;
	public Vector3 LocalEuler;
	public Vector3 LocalScale;

	void Start () {
		this.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		GameObject SP = GameObject.Find ("startposition");
		if (SP.transform.parent.name.Contains ("Start")) {
			StartObj = SP.transform.parent;
		} else if (SP.transform.parent.parent.name.Contains ("Start")) {
			StartObj = SP.transform.parent.parent;
		} else {
			StartObj = SP.transform.parent.parent.parent;
		}

		if (StartObj && StartObj.name.Contains ("Start")) {
			SP.transform.SetParent (StartObj); //Attach the start point to Parent
			GameObject Obj = Instantiate (Piece);
			Obj.name = Piece.name;
			Obj.transform.SetParent (StartObj);
			Obj.transform.localPosition = LocalPos;
			Obj.transform.localScale = LocalScale;
			Obj.transform.localEulerAngles = LocalEuler;
			StartObj = null;
			print ("Done");
		} else {
			print ("Start Object is not assigned");
		}
		this.enabled = false;
	}
}

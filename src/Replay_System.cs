using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the main camera: records the ball's position and rotation each fixed step between
/// Start_Recording_Replay and Stop_Recording_Replay.
/// </summary>
public class Replay_System : MonoBehaviour {

	public Transform Ball;
	public bool IsRecording;
	public List<Vector3> Positions = new List<Vector3> ();
	public List<Quaternion> Rotations = new List<Quaternion> ();

	void Start () {
		Ball = GameObject.FindWithTag ("ball").transform;
	}

	void FixedUpdate () {
		if (IsRecording) {
			Positions.Add (Ball.position);
			Rotations.Add (Ball.rotation);
		}
	}

	public void Start_Recording_Replay () {
		Positions.Clear ();
		Rotations.Clear ();
		IsRecording = true;
	}

	public void Stop_Recording_Replay () {
		IsRecording = false;
	}
}

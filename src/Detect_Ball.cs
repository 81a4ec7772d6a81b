/*
 * Catches a ball-tagged collider, snaps it to this object and relaunches it along this object's
 * forward at 60% of its arrival speed, then hides the guide line.
 */
using UnityEngine;

public class Detect_Ball : MonoBehaviour 
{
	public Rigidbody RB;

	public float RetainedForce;

	public Transform BallPos;
	public Input_Control IC;

	[Range(0.1f, 0.8f)]
	public float Bounciness;


	void OnTriggerEnter(Collider C)
	{
		if (C.CompareTag ("ball")) 
		{
			if(!RB)
				RB = C.GetComponent<Rigidbody> ();
			if(!IC)
				IC = FindObjectOfType<Input_Control> ();
			
			RetainedForce = RB.velocity.magnitude;

			GetComponent<SphereCollider> ().enabled = false;

			RB.transform.position = transform.position;

			// Example: a ball arriving at 10 units/s leaves at 6.
			RB.velocity = transform.forward * RetainedForce * 0.6f;


			IC.guidedLineStatus = Input_Control.GuidedLine_Status.HideEntireSystem;
		}			
		
	}

}

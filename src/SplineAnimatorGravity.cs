/*
 * Pushes the rigidbody along its shortest connection to the spline with an inverse-square force;
 * multiplying by mass makes the pull mass-independent.
 */
using UnityEngine;

public class SplineAnimatorGravity : MonoBehaviour {
	public Spline spline;
	public float gravityConstant = 9.81f;

	public int iterations = 5;

	void FixedUpdate()
	{
		if (GetComponent<Rigidbody>() == null || spline == null)
			return;
		
		Vector3 direction = spline.GetShortestConnection (GetComponent<Rigidbody> ().position, iterations);
		// At distance 2 the force magnitude is 9.81 × mass / 4.
		GetComponent<Rigidbody>().AddForce(direction * (Mathf.Pow(direction.magnitude, -3.0f) * gravityConstant * GetComponent<Rigidbody>().mass));
	}
}

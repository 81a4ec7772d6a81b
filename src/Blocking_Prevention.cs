using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the main camera. While active, whatever stands between the camera and the ball is made
/// see-through; when it turns inactive, each gets its colour back.
/// </summary>
public class Blocking_Prevention : MonoBehaviour {

	public bool IsActive;
	public float Alpha = 0.3f;
	public Transform Ball;

	List<Renderer> Faded = new List<Renderer> ();
	List<Color> Colors = new List<Color> ();
	RaycastHit H;

	void Start () {
		Ball = GameObject.FindWithTag ("ball").transform;
	}

	void Update () {
		if (IsActive) {
			Vector3 From = transform.position;
			Vector3 Dir = (Ball.position - From).normalized;
			// Each hit starts the next ray just past it, until the ball is reached.
			for (int i = 0; i < 10 && Physics.Raycast (From, Dir, out H, Vector3.Distance (From, Ball.position)); i++) {
				if (H.transform == Ball) {
					break;
				}
				Renderer R = H.transform.GetComponent<Renderer> ();
				if (R && !Faded.Contains (R)) {
					Faded.Add (R);
					Colors.Add (R.material.color);
					Color C = R.material.color;
					C.a = Alpha;
					R.material.color = C;
				}
				From = H.point + Dir * 0.01f;
			}
		} else if (Faded.Count > 0) {
			for (int i = 0; i < Faded.Count; i++) {
				if (Faded [i]) {
					Faded [i].material.color = Colors [i];
				}
			}
			Faded.Clear ();
			Colors.Clear ();
		}
	}
}

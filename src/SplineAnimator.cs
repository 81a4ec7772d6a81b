/*
 * Moves and turns this object along a spline each physics step, advancing a normalized parameter
 * by speed per second, and hands over to the gameplay screen once the end is reached.
 */
using UnityEngine;

public class SplineAnimator : MonoBehaviour {
	public Spline spline;
	public float speed = 1.0f;
	public float offSet;
	public float passedTime;

	public WrapMode wrapMode = WrapMode.Once;

	public UI_Manager UIManagerRef;
	bool Handed_Over;



	void Start ()
	{
	}

	void FixedUpdate()
	{
		passedTime += Time.deltaTime * speed;

		transform.position = spline.GetPositionOnSpline(WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode));

		transform.rotation = spline.GetOrientationOnSpline (WrapValue (passedTime + offSet, 0.0f, 1.0f, wrapMode));

		// At the end of the spline the gameplay screen takes over, once.
		if (!Handed_Over && passedTime + offSet >= 1.0f) {
			Handed_Over = true;
			UIManagerRef.On_Click_Resume ();
		}

	}

	/// <summary>
	/// Maps a raw parameter into start..end by clamping, repeating or ping-ponging according to the
	/// mode, and returns other modes unchanged; with 0..1, Loop turns 1.25 into 0.25 and PingPong
	/// turns it into 0.75.
	/// </summary>
	private float WrapValue(float v, float start, float end, WrapMode wMode)
	{
		switch(wMode)
		{
		
		case WrapMode.Once:
		case WrapMode.ClampForever:
			{
				return Mathf.Clamp(v, start, end);
			}
		case WrapMode.Default:
		case WrapMode.Loop:
			{
				return Mathf.Repeat(v, end - start) + start;
			}
		case WrapMode.PingPong:
			{
				return Mathf.PingPong(v, end - start) + start;
			}
		default:
			return v;
		}
	}

}

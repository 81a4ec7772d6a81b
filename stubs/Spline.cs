// Stand-in for the spline asset that the scripts use: the nodes are the child transforms in order,
// joined by straight pieces; t runs from 0 to 1 by arc length.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	List<Vector3> Nodes ()
	{
		List<Vector3> nodes = new List<Vector3> ();
		for (int i = 0; i < transform.childCount; i++) nodes.Add (transform.GetChild (i).position);
		return nodes;
	}

	// The piece that holds t, with the fraction along it.
	void Locate (float t, List<Vector3> nodes, out int piece, out float along)
	{
		float total = 0f;
		for (int i = 1; i < nodes.Count; i++) total += (nodes [i] - nodes [i - 1]).magnitude;
		float wanted = Mathf.Clamp (t, 0f, 1f) * total;
		for (piece = 0; piece < nodes.Count - 2; piece++) {
			float length = (nodes [piece + 1] - nodes [piece]).magnitude;
			if (wanted <= length) break;
			wanted -= length;
		}
		float last = nodes.Count > 1 ? (nodes [piece + 1] - nodes [piece]).magnitude : 0f;
		along = last > 0f ? Mathf.Clamp (wanted / last, 0f, 1f) : 0f;
	}

	public Vector3 GetPositionOnSpline (float t)
	{
		List<Vector3> nodes = Nodes ();
		if (nodes.Count < 2) return nodes.Count == 1 ? nodes [0] : transform.position;
		int piece;
		float along;
		Locate (t, nodes, out piece, out along);
		return nodes [piece] + (nodes [piece + 1] - nodes [piece]) * along;
	}

	public Quaternion GetOrientationOnSpline (float t)
	{
		List<Vector3> nodes = Nodes ();
		if (nodes.Count < 2) return Quaternion.identity;
		int piece;
		float along;
		Locate (t, nodes, out piece, out along);
		return Quaternion.LookRotation (nodes [piece + 1] - nodes [piece]);
	}

	/// <summary>From position to the nearest point of the path: ten samples, then the window around
	/// the best is halved `iterations` times.</summary>
	public Vector3 GetShortestConnection (Vector3 position, int iterations)
	{
		float best = 0.5f, step = 0.1f;
		for (int round = 0; round <= iterations; round++) {
			float from = best - step * 5f, nearest = float.MaxValue;
			for (int i = 0; i <= 10; i++) {
				float t = Mathf.Clamp (from + step * i, 0f, 1f);
				float d = (GetPositionOnSpline (t) - position).magnitude;
				if (d < nearest) { nearest = d; best = t; }
			}
			step *= 0.5f;
		}
		return GetPositionOnSpline (best) - position;
	}
}

// Stand-in for the game engine's Transform (UnityEngine): a parent, ordered children, and a local
// position, rotation and scale from which the world pose is worked out.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentValue; } set { SetParent (value); } }
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public void SetParent (Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			parentValue?.children.Remove (this);
			parentValue = p;
			p?.children.Add (this);
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3 (scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}

		public Vector3 lossyScale {
			get { return parentValue == null ? localScale : Vector3.Scale (parentValue.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint (localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void Translate (float x, float y, float z) { position += rotation * new Vector3 (x, y, z); }

		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }
	}

	/// <summary>
	/// Adds nothing to Transform here; Unity's RectTransform carries anchors, pivot and size.
	/// </summary>
	public class RectTransform : Transform { }
}

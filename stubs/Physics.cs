// Stand-in for the game engine's physics (UnityEngine), plain: rigidbodies move by their velocity
// with drag and fall asleep when slow, with no gravity and no collision response; trigger enter
// messages; raycasts against sphere and box colliders with layer masks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get { return v; } set { v = value; if (value.magnitude > 0f) sleeping = false; } }
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		internal Vector3 v;
		internal bool sleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// The velocity changes at once, using the engine's frame time, unlike Unity, which
			// gathers forces and applies them at the next physics step.
			float dt = Engine.FrameTime;
			if (mode == ForceMode.Force) velocity = v + force * (dt / mass);
			else if (mode == ForceMode.Acceleration) velocity = v + force * dt;
			else if (mode == ForceMode.Impulse) velocity = v + force / mass;
			else velocity = v + force;
		}

		public void Sleep () { v = Vector3.zero; angularVelocity = Vector3.zero; sleeping = true; }
		public bool IsSleeping () { return sleeping; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && gameObject.inWorld && gameObject.activeInHierarchy; } }
		internal virtual bool Contains (Vector3 p) { return false; }
		internal virtual bool Overlaps (Vector3 centre, float radius) { return false; }
		internal virtual bool Ray (Vector3 origin, Vector3 dir, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCentre { get { return transform.TransformPoint (center); } }

		internal float WorldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z))); }
		}

		internal override bool Contains (Vector3 p) { return (p - WorldCentre).magnitude < WorldRadius; }
		internal override bool Overlaps (Vector3 c, float r) { return (c - WorldCentre).magnitude < r + WorldRadius; }

		internal override bool Ray (Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			Vector3 oc = o - WorldCentre;
			float r = WorldRadius;
			float b = Vector3.Dot (oc, d);
			float disc = b * b - (Vector3.Dot (oc, oc) - r * r);
			distance = -b - (float)Math.Sqrt (Math.Max (disc, 0f));
			normal = (oc + d * distance).normalized;
			return disc >= 0f && distance >= 0f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 Local (Vector3 p) { return transform.InverseTransformPoint (p) - center; }

		internal override bool Contains (Vector3 p)
		{
			Vector3 l = Local (p);
			return Math.Abs (l.x) < size.x / 2f && Math.Abs (l.y) < size.y / 2f && Math.Abs (l.z) < size.z / 2f;
		}

		internal override bool Overlaps (Vector3 c, float r)
		{
			Vector3 l = Local (c);
			Vector3 nearest = new Vector3 (Mathf.Clamp (l.x, -size.x / 2f, size.x / 2f), Mathf.Clamp (l.y, -size.y / 2f, size.y / 2f), Mathf.Clamp (l.z, -size.z / 2f, size.z / 2f));
			return (transform.TransformPoint (nearest + center) - c).magnitude < r;
		}

		// Slab test in the box's own frame; the hit point goes back to the world for its distance.
		internal override bool Ray (Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 lo = Local (o);
			Vector3 ld = Local (o + d) - lo;
			float[] org = { lo.x, lo.y, lo.z }, dir = { ld.x, ld.y, ld.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f };
			float tMin = 0f, tMax = float.MaxValue;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (dir [i]) < 1e-8f) {
					if (Math.Abs (org [i]) > half [i]) return false;
					continue;
				}
				float t1 = (-half [i] - org [i]) / dir [i], t2 = (half [i] - org [i]) / dir [i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
				tMax = Math.Min (tMax, t2);
				if (tMin > tMax) return false;
			}
			if (axis < 0) return false;
			Vector3 localHit = lo + ld * tMin;
			distance = (transform.TransformPoint (localHit + center) - o).magnitude;
			Vector3 ln = new Vector3 (axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			normal = (transform.rotation * ln).normalized;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal static void Reset () { touching.Clear (); }

		/// <summary>
		/// These overloads test every layer with ~0, unlike Unity, whose default mask leaves out
		/// the Ignore Raycast layer (layer 2).
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast (origin, direction, out hit, float.MaxValue, ~0); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast (origin, direction, out hit, maxDistance, ~0); }

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit ();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders ()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains (origin)) continue;
				float distance;
				Vector3 normal;
				if (c.Ray (origin, d, out distance, out normal) && distance <= maxDistance && (!found || distance < hit.distance)) {
					found = true;
					hit = new RaycastHit { point = origin + d * distance, normal = normal, distance = distance, collider = c };
				}
			}
			return found;
		}

		static List<Collider> Colliders ()
		{
			List<Collider> list = new List<Collider> ();
			foreach (GameObject g in Engine.World ())
				foreach (Component c in g.components)
					if (c is Collider col && col.Live) list.Add (col);
			return list;
		}

		/// <summary>One fixed step: motion with drag and sleep, then trigger enter for moving bodies.</summary>
		internal static void Step (float dt)
		{
			List<Rigidbody> moving = new List<Rigidbody> ();
			foreach (GameObject g in Engine.World ()) {
				Rigidbody rb = g.GetComponent<Rigidbody> ();
				if (!rb || !g.activeInHierarchy || rb.sleeping) continue;
				moving.Add (rb);
				rb.position = rb.position + rb.v * dt;
				rb.v = rb.v * (1f - rb.drag * dt);
				if (rb.v.magnitude < 0.1f) rb.Sleep ();
			}
			List<Collider> all = Colliders ();
			foreach (Rigidbody rb in moving)
				foreach (SphereCollider own in rb.gameObject.GetComponentsInChildren<SphereCollider> ()) {
					if (!own.Live) continue;
					foreach (Collider trigger in all) {
						if (!trigger.isTrigger || trigger.gameObject == rb.gameObject || !trigger.Live || !own.Live) continue;
						var pair = (own, trigger);
						// When the pair stops overlapping it is only forgotten; no exit message is
						// sent, unlike Unity's OnTriggerExit, and no stay message is ever sent.
						if (!trigger.Overlaps (own.WorldCentre, own.WorldRadius)) { touching.Remove (pair); continue; }
						if (!touching.Add (pair)) continue;
						Engine.SendTrigger (trigger.gameObject, own);
						Engine.SendTrigger (own.gameObject, trigger);
					}
				}
		}
	}
}

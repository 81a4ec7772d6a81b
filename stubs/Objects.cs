// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and their lifecycle calls. Plain C#, driven by the Engine class of this folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static Object Instantiate (Object original) { return Engine.Clone (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, position, rotation); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone (original, null, null); }

		public static void Destroy (Object obj) { Engine.Destroy (obj); }
		/// <summary>
		/// The second argument is ignored and the object always goes through Engine.Destroy, unlike
		/// Unity, which refuses to destroy an asset when it is false.
		/// </summary>
		public static void DestroyImmediate (Object obj, bool allowDestroyingAssets) { Engine.Destroy (obj); }

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject g in Engine.World ())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T t) return t;
			return null;
		}

		public static void DontDestroyOnLoad (Object obj)
		{
			// For an object under a parent, this marks the whole root object to be kept, unlike
			// Unity, which only acts on root objects and warns otherwise.
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			g.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool keep;
		internal bool inWorld;

		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.AddToWorld (this);
		}

		internal GameObject (string name, bool bare) { this.name = name; }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelfValue = value;
			// Only the switch to active reaches the engine; turning an object off calls nothing
			// here, unlike Unity, which sends OnDisable to its behaviours.
			if (!was && activeInHierarchy) Engine.Activated (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : class
		{
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found) where T : class
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T x) found.Add (x);
			foreach (Transform child in t.children) Collect (child, found);
		}

		public bool CompareTag (string value) { return tag == value; }

		/// <summary>
		/// The name is compared whole, so a name containing '/' is never read as a hierarchy path,
		/// as it is in Unity.
		/// </summary>
		public static GameObject Find (string name)
		{
			foreach (GameObject g in Engine.World ())
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject FindWithTag (string value)
		{
			foreach (GameObject g in Engine.World ())
				if (g.tag == value && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () where T : class { return gameObject.GetComponentsInChildren<T> (); }
		public bool CompareTag (string value) { return gameObject.tag == value; }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		/// <summary>
		/// Setting this only changes the flag, unlike Unity, where turning a behaviour on or off
		/// calls its OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke (this, methodName); }

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo m = Engine.FindMethod (GetType (), methodName);
			return StartCoroutine ((IEnumerator)m.Invoke (this, null));
		}

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.AddCoroutine (this, routine); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class Coroutine { }

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}

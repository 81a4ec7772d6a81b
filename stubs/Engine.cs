// Stand-in for the game engine's player loop (UnityEngine): the one class that the host and the
// tests drive. It keeps the world of objects, builds scenes and prefabs that the host registers,
// and runs frames of 0.02 s of simulated time: Awake and Start, FixedUpdate and the physics step,
// Update, Invokes, coroutines, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		class Invocation { public MonoBehaviour Owner; public string Method; public float Due; public float Rate; }
		class Routine { public MonoBehaviour Owner; public IEnumerator Body; public object Wait; public float Until; public int Frame; }

		static List<GameObject> world = new List<GameObject> ();
		static List<GameObject> built;
		static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		static Dictionary<string, GameObject> resources = new Dictionary<string, GameObject> ();
		static List<Invocation> invokes = new List<Invocation> ();
		static List<Routine> routines = new List<Routine> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static int pendingScene = -1;
		static AsyncOperation pendingOperation;
		static int frame;

		internal static int activeScene = -1;

		/// <summary>Script errors caught while running frames; the engine prints each and goes on.</summary>
		public static List<Exception> Errors = new List<Exception> ();

		/// <summary>A new world: no objects, scenes or resources, time 0, empty prefs kept in the given folder.</summary>
		public static void NewWorld (string dataFolder)
		{
			foreach (GameObject g in World ()) g.destroyed = true;
			world.Clear ();
			scenes.Clear ();
			resources.Clear ();
			invokes.Clear ();
			routines.Clear ();
			Errors.Clear ();
			pendingScene = -1;
			activeScene = -1;
			frame = 0;
			Time.time = 0f;
			Time.timeScale = 1f;
			Time.deltaTime = FrameTime;
			Input.Reset ();
			Physics.Reset ();
			Application.persistentDataPath = dataFolder;
			Application.version = "1.0";
			PlayerPrefs.Reset ();
		}

		public static void RegisterScene (int buildIndex, Action build) { scenes [buildIndex] = build; }

		/// <summary>Builds a prefab: an object hierarchy outside every scene, for Instantiate.</summary>
		public static GameObject MakePrefab (Func<GameObject> build)
		{
			List<GameObject> outer = built;
			built = new List<GameObject> ();
			GameObject prefab = build ();
			foreach (GameObject g in built) { world.Remove (g); g.inWorld = false; g.isPrefab = true; }
			built = outer;
			outer?.RemoveAll (g => g.isPrefab);
			return prefab;
		}

		/// <summary>A prefab that Resources.Load returns under this name.</summary>
		public static void RegisterResource (string name, Func<GameObject> build) { resources [name] = MakePrefab (build); }

		internal static GameObject Resource (string name)
		{
			GameObject g;
			return resources.TryGetValue (name, out g) ? g : null;
		}

		/// <summary>Asks for scene buildIndex and runs frames until it is loaded.</summary>
		public static void LoadScene (int buildIndex)
		{
			AsyncOperation op = RequestLoad (buildIndex);
			while (!op.isDone) RunFrames (1);
		}

		internal static AsyncOperation RequestLoad (int buildIndex)
		{
			// A second request in the same frame replaces the first, whose operation then never
			// reports done, while Unity would load both scenes in turn.
			pendingScene = buildIndex;
			pendingOperation = new AsyncOperation ();
			return pendingOperation;
		}

		public static void RunSeconds (float seconds) { RunFrames ((int)Math.Round (seconds / FrameTime)); }

		public static void RunFrames (int count)
		{
			for (int n = 0; n < count; n++) Step ();
		}

		static void Step ()
		{
			frame++;
			Input.BeginFrame ();
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (GameObject g in World ())
				if (g.transform.parent == null && g.activeInHierarchy) Awaken (g);
			foreach (MonoBehaviour b in Behaviours ()) EnsureStarted (b);
			// Exactly one FixedUpdate and one physics step of 0.02 times timeScale run each frame,
			// while Unity keeps its fixed step and runs FixedUpdate more or less often instead.
			if (Time.timeScale > 0f) {
				Call ("FixedUpdate");
				Physics.Step (Time.deltaTime);
			}
			Call ("Update");
			Time.time += Time.deltaTime;
			RunInvokes ();
			RunRoutines ();
			// A requested scene is swapped in at the end of the same frame, while Unity's
			// LoadSceneAsync finishes over later frames.
			if (pendingScene >= 0) Load ();
		}

		static void Load ()
		{
			int index = pendingScene;
			AsyncOperation op = pendingOperation;
			pendingScene = -1;
			foreach (GameObject g in World ())
				if (g.transform.parent == null && !g.keep) Destroy (g);
			activeScene = index;
			built = new List<GameObject> ();
			if (scenes.ContainsKey (index)) scenes [index] ();
			else Debug.Log ("No scene is registered under build index " + index);
			List<GameObject> made = built;
			built = null;
			foreach (GameObject g in made)
				if (g.inWorld && g.transform.parent == null && g.activeInHierarchy) Awaken (g);
			op.isDone = true;
		}

		/// <summary>The objects of the loaded scenes and those kept across loads, in creation order.</summary>
		public static List<GameObject> World () { return new List<GameObject> (world); }

		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject g in world)
				foreach (Component c in g.components)
					if (c is MonoBehaviour b) list.Add (b);
			return list;
		}

		internal static void AddToWorld (GameObject g)
		{
			world.Add (g);
			g.inWorld = true;
			built?.Add (g);
		}

		internal static void Added (Component c)
		{
			if (built == null && c is MonoBehaviour b && c.gameObject.inWorld && c.gameObject.activeInHierarchy) Wake (b);
		}

		internal static void Activated (GameObject g)
		{
			if (built == null && g.inWorld) Awaken (g);
		}

		static void Awaken (GameObject g)
		{
			foreach (Component c in g.components.ToArray ())
				if (c is MonoBehaviour b && !b.awoken && g.activeInHierarchy) Wake (b);
			foreach (Transform child in g.transform.children.ToArray ())
				if (child.gameObject.activeInHierarchy) Awaken (child.gameObject);
		}

		static void Wake (MonoBehaviour b)
		{
			// Only Awake is sent here, and OnEnable, which Unity sends right after Awake for an
			// enabled script, is not.
			b.awoken = true;
			Send (b, "Awake");
		}

		static bool Runs (MonoBehaviour b) { return !b.destroyed && b.gameObject.inWorld && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void EnsureStarted (MonoBehaviour b)
		{
			if (!b.started && Runs (b)) {
				b.started = true;
				Send (b, "Start");
			}
		}

		static void Call (string method)
		{
			foreach (MonoBehaviour b in Behaviours ()) {
				EnsureStarted (b);
				if (b.started && Runs (b)) Send (b, method);
			}
		}

		internal static MethodInfo FindMethod (Type type, string name, int parameters = 0)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length == parameters) { found = m; break; }
			methods [key] = found;
			return found;
		}

		/// <summary>Calls a method by name, as the engine sends its messages; a script error is printed and kept.</summary>
		internal static object Send (object target, string method, params object[] args)
		{
			MethodInfo m = FindMethod (target.GetType (), method, args.Length);
			if (m == null) return null;
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				Errors.Add (inner);
				Console.Error.WriteLine (target.GetType ().Name + "." + method + ": " + inner.GetType ().Name + ": " + inner.Message);
				return null;
			}
		}

		internal static void SendTrigger (GameObject g, Collider other)
		{
			foreach (Component c in g.components.ToArray ())
				if (c is MonoBehaviour b && !b.destroyed) Send (b, "OnTriggerEnter", other);
		}

		internal static void AddInvoke (MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add (new Invocation { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
		}

		internal static void CancelInvoke (MonoBehaviour owner, string method)
		{
			invokes.RemoveAll (i => i.Owner == (object)owner && i.Method == method);
		}

		static void RunInvokes ()
		{
			List<Invocation> due = invokes.FindAll (i => i.Due <= Time.time + 0.0001f);
			due.Sort ((a, b) => a.Due.CompareTo (b.Due));
			foreach (Invocation i in due) {
				if (!invokes.Contains (i)) continue;
				if (i.Rate >= 0f) i.Due += Math.Max (i.Rate, FrameTime);
				else invokes.Remove (i);
				if (!i.Owner.destroyed) Send (i.Owner, i.Method);
			}
			invokes.RemoveAll (i => i.Owner.destroyed);
		}

		internal static Coroutine AddCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { Owner = owner, Body = body };
			routines.Add (r);
			Advance (r);
			return new Coroutine ();
		}

		static void Advance (Routine r)
		{
			bool more;
			try {
				more = r.Body.MoveNext ();
			} catch (Exception e) {
				Errors.Add (e);
				Console.Error.WriteLine (r.Owner.GetType ().Name + " coroutine: " + e.GetType ().Name + ": " + e.Message);
				more = false;
			}
			if (!more) { routines.Remove (r); return; }
			r.Wait = r.Body.Current;
			r.Frame = frame;
			if (r.Wait is WaitForSeconds w) r.Until = Time.time + w.seconds;
		}

		static void RunRoutines ()
		{
			foreach (Routine r in routines.ToArray ()) {
				if (!routines.Contains (r)) continue;
				if (r.Owner.destroyed || !r.Owner.gameObject.activeInHierarchy) { routines.Remove (r); continue; }
				// Any other yielded value, a Coroutine included, resumes on the next frame, while
				// Unity waits for a yielded Coroutine to finish.
				bool ready;
				if (r.Wait is WaitForSeconds) ready = Time.time + 0.0001f >= r.Until;
				else if (r.Wait is WaitForEndOfFrame) ready = true;
				else if (r.Wait is AsyncOperation op) ready = op.isDone;
				else if (r.Wait is WWW www) ready = www.isDone;
				else ready = r.Frame < frame;
				if (ready) Advance (r);
			}
		}

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<GameObject> made = new List<GameObject> ();
			GameObject copy = CloneTree (source, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields (c, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			copy.transform.localScale = source.transform.lossyScale;
			foreach (GameObject g in made) AddToWorld (g);
			if (built == null && copy.activeInHierarchy) Awaken (copy);
			return map [original];
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject g = new GameObject (source.name, true);
			g.tag = source.tag;
			g.layer = source.layer;
			g.activeSelfValue = source.activeSelfValue;
			map [source] = g;
			made.Add (g);
			foreach (Component c in source.components) {
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				n.gameObject = g;
				g.components.Add (n);
				map [c] = n;
				if (n is Transform t) {
					g.transform = t;
					Transform s = (Transform)c;
					t.localPosition = s.localPosition;
					t.localRotation = s.localRotation;
					t.localScale = s.localScale;
				}
			}
			foreach (Transform child in source.transform.children) {
				GameObject cg = CloneTree (child.gameObject, map, made);
				cg.transform.parentValue = g.transform;
				g.transform.children.Add (cg.transform);
			}
			return g;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, private ones too, while Unity copies only serialized
			// fields, so an unmarked private field starts from its initializer there.
			for (Type t = from.GetType (); t != typeof (Component); t = t.BaseType) {
				if (t == typeof (MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (to, Remap (f.GetValue (from), map));
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) {
				Object mapped;
				if (map.TryGetValue (o, out mapped)) return mapped;
				// A referenced material from outside the cloned tree is copied, while Unity's
				// clone keeps pointing at the same material.
				if (o is Material m) return new Material (m);
				return o;
			}
			if (value is Array a) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < copy.Length; i++) copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType ().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list) copy.Add (Remap (item, map));
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Removal takes effect at once, while Unity destroys the object at the end of the current
		/// frame.
		/// </summary>
		internal static void Destroy (Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g) {
				g.transform.parentValue?.children.Remove (g.transform);
				g.transform.parentValue = null;
				DestroyTree (g);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else obj.destroyed = true;
		}

		static void DestroyTree (GameObject g)
		{
			g.destroyed = true;
			world.Remove (g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) DestroyTree (child.gameObject);
		}

		// Host input: what the player does between frames.
		public static void PressKey (KeyCode key) { Input.Press (key); }
		public static void Touch (int fingers) { Input.Touch (fingers); }
		public static void MoveMouse (float x, float y) { Input.mousePosition = new Vector3 (x, y, 0f); }
	}

	public static class Time
	{
		public static float deltaTime = Engine.FrameTime;
		public static float timeScale = 1f;
		public static float time;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load (string path) { return Engine.Resource (path); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex) { return Engine.RequestLoad (sceneBuildIndex); }
		public static Scene GetActiveScene () { return new Scene { buildIndex = Engine.activeScene }; }
	}
}

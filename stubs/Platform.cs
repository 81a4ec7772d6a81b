// Stand-in for the game engine's platform services (UnityEngine): PlayerPrefs kept in a plain text
// file, Application, Screen, Input fed by the host frame by frame, and an orthographic Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reset () { values = null; }

		/// <summary>Every stored key with its value, in key order, for the host's listing.</summary>
		public static SortedDictionary<string, object> All () { return new SortedDictionary<string, object> (Values, StringComparer.Ordinal); }

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object> ();
				if (File.Exists (FilePath))
					foreach (string line in File.ReadAllLines (FilePath)) {
						string[] p = line.Split ('\t');
						if (p.Length != 3) continue;
						if (p [0] == "int") values [p [1]] = int.Parse (p [2], CultureInfo.InvariantCulture);
						else if (p [0] == "float") values [p [1]] = float.Parse (p [2], CultureInfo.InvariantCulture);
						else values [p [1]] = Uri.UnescapeDataString (p [2]);
					}
				return values;
			}
		}

		static T Get<T> (string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is T t ? t : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0f) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		/// <summary>
		/// The values stay in memory until Save is called, unlike Unity, which also writes them to
		/// disk when the application quits.
		/// </summary>
		public static void SetInt (string key, int value) { Values [key] = value; }
		public static void SetFloat (string key, float value) { Values [key] = value; }
		public static void SetString (string key, string value) { Values [key] = value; }

		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> p in Values) {
				if (p.Value is int i) lines.Add ("int\t" + p.Key + "\t" + i.ToString (CultureInfo.InvariantCulture));
				else if (p.Value is float f) lines.Add ("float\t" + p.Key + "\t" + f.ToString ("R", CultureInfo.InvariantCulture));
				else lines.Add ("string\t" + p.Key + "\t" + Uri.EscapeDataString ((string)p.Value));
			}
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (FilePath, lines);
		}
	}

	public static class Application
	{
		/// <summary>A stand-in value for the build's version.</summary>
		public static string version = "1.0";
		public static string persistentDataPath = Path.Combine (Path.GetTempPath (), "game-data");
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Nothing is opened; the address is only printed to the console, unlike Unity, which opens
		/// it in the system browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920 by 1080, whereas Unity reports the real window or
		/// display size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Input
	{
		static HashSet<KeyCode> queued = new HashSet<KeyCode> ();
		static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static HashSet<KeyCode> up = new HashSet<KeyCode> ();
		static HashSet<KeyCode> releasing = new HashSet<KeyCode> ();
		internal static int touches;
		static int touchFrames;

		public static Vector3 mousePosition;
		public static int touchCount { get { return touchFrames > 0 ? touches : 0; } }

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }

		internal static void Press (KeyCode key) { queued.Add (key); }
		internal static void Touch (int fingers) { touches = fingers; touchFrames = 0; }

		internal static void Reset ()
		{
			queued.Clear (); down.Clear (); up.Clear (); releasing.Clear ();
			touches = 0; touchFrames = 0;
			mousePosition = Vector3.zero;
		}

		// A key pressed by the host is down for one frame and up the next; touches last one frame.
		internal static void BeginFrame ()
		{
			up = releasing;
			down = queued;
			releasing = new HashSet<KeyCode> (down);
			queued = new HashSet<KeyCode> ();
			if (touches > 0) {
				touchFrames++;
				if (touchFrames > 1) { touches = 0; touchFrames = 0; }
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				foreach (GameObject g in Engine.World ())
					if (g.activeInHierarchy && g.tag == "MainCamera") {
						Camera c = g.GetComponent<Camera> ();
						if (c && c.enabled) return c;
					}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3 ((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}
	}
}

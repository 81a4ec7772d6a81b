// Stand-ins for the game engine's web request (UnityEngine.WWW: a real HTTP GET with a short
// timeout) and its Android bridge (AndroidJavaClass, AndroidJavaObject), which records each call
// in place of a device.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (3) };
		Task<string> request;

		public WWW (string url) { request = client.GetStringAsync (url); }

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return request.IsFaulted || request.IsCanceled ? "request failed" : null; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
	}

	public class AndroidJavaObject
	{
		/// <summary>Every call made on any Android object, as "class.method(args)".</summary>
		public static List<string> Calls = new List<string> ();

		public string className;
		public Dictionary<string, object> extras = new Dictionary<string, object> ();
		public string action, type;

		/// <summary>
		/// Constructor arguments are ignored in this stub, whereas Unity passes them on to the Java
		/// constructor.
		/// </summary>
		public AndroidJavaObject (string className, params object[] args) { this.className = className; }

		public T GetStatic<T> (string fieldName)
		{
			Record ("GetStatic", fieldName);
			// In this stub a static field gives a made-up "class.field" string or a new object
			// named that way, whereas Unity reads the real Java field's value.
			if (typeof (T) == typeof (string)) return (T)(object)(className + "." + fieldName);
			return (T)(object)new AndroidJavaObject (className + "." + fieldName);
		}

		public T CallStatic<T> (string method, params object[] args)
		{
			Record (method, args);
			return (T)(object)new AndroidJavaObject (className + "." + method + "(" + string.Join (", ", args) + ")");
		}

		public T Call<T> (string method, params object[] args)
		{
			Call (method, args);
			return (T)(object)this;
		}

		public void Call (string method, params object[] args)
		{
			Record (method, args);
			if (method == "setAction") action = (string)args [0];
			else if (method == "setType") type = (string)args [0];
			else if (method == "putExtra") extras [(string)args [0]] = args [1];
			else if (method == "startActivity" && args [0] is AndroidJavaObject intent) {
				string shown = "";
				foreach (KeyValuePair<string, object> e in intent.extras) shown += " " + e.Key + "=" + (e.Value is AndroidJavaObject o ? o.className : e.Value);
				Console.WriteLine ("startActivity: " + intent.action + " " + intent.type + shown);
			}
		}

		void Record (string method, params object[] args) { Calls.Add (className + "." + method + "(" + string.Join (", ", args) + ")"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
	}
}

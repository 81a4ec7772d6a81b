/*
 * Runs a game session from text commands. Start builds a new world, registers the scenes and loads
 * scene 0, so it must run before any Do. Do strips the part after '#', splits the line into words,
 * echoes them and passes them to Run. Run turns each verb into engine calls: it invokes button or
 * hold-button listeners, sets slider values, presses keys, edits prefs, or adds and sets members
 * by reflection. Most verbs then run one or two frames so their effects exist before the next
 * command. Objects are found by name through Find, and types by short name through FindType.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the world on scene 0 and turns each typed command into the engine
/// calls that a player's taps, keys and drags would make.
/// </summary>
public static class Host {

	/// <summary>
	/// FindType searches these in this order, so a game type hides a UnityEngine type that has the
	/// same short name.
	/// </summary>
	static readonly Assembly[] Assemblies = { typeof (UI_Manager).Assembly, typeof (GameObject).Assembly };

	public static void Start (string DataFolder) {
		Engine.NewWorld (DataFolder);
		Scenes.Register ();
		Engine.LoadScene (0);
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Do (string Line) {
		// Everything from the first '#' on is ignored, so "wait 2 # settle" runs as "wait 2" and a
		// line holding only a comment does nothing.
		int Hash = Line.IndexOf ('#');
		if (Hash >= 0) {
			Line = Line.Substring (0, Hash);
		}
		// A null separator splits on any whitespace, and RemoveEmptyEntries folds runs of spaces,
		// so "click   Button_Play" gives exactly two words.
		string[] W = Line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (W.Length == 0) {
			return true;
		}
		Console.WriteLine ("> " + string.Join (" ", W));
		try {
			return Run (W);
		} catch (Exception E) when (E is FormatException || E is ArgumentException || E is InvalidCastException || E is OverflowException) {
			Console.WriteLine ("Not a value: " + string.Join (" ", W));
		} catch (IndexOutOfRangeException) {
			// A verb given too few words, such as a bare "wait", fails when W[1] is read.
			Console.WriteLine ("Missing a value: " + string.Join (" ", W));
		} catch (Exception E) {
			// A script error in a tap is printed and kept, as the engine does, and the run goes on.
			Engine.Errors.Add (E);
			Console.Error.WriteLine (E.GetType ().Name + ": " + E.Message);
		}
		// Every path except "quit" returns true, so only that verb ends the input loop.
		return true;
	}

	static bool Run (string[] W) {
		switch (W [0]) {
		case "quit":
			return false;
		case "load":
			Engine.LoadScene (Int (W [1]));
			Engine.RunFrames (1);
			break;
		case "level":
			// Neither "level" nor "mode" runs a frame; the pref only matters to game code that
			// reads it later.
			SetPref ("Selected_Level", Int (W [1]));
			break;
		case "mode":
			SetPref ("GameMode", Int (W [1]));
			break;
		case "wait":
			Engine.RunSeconds (Num (W [1]));
			break;
		case "click":
			Click (W [1]);
			break;
		case "press":
		case "release":
			Hold (W [1], W [0] == "press");
			break;
		case "slide":
			Slide (W [1], Num (W [2]));
			break;
		case "mouse":
			Engine.MoveMouse (Num (W [1]), Num (W [2]));
			Engine.RunFrames (1);
			break;
		case "key":
			KeyCode Key;
			if (!Enum.TryParse (W [1], out Key)) {
				Console.WriteLine ("Unknown key: " + W [1]);
				break;
			}
			Engine.PressKey (Key);
			Engine.RunFrames (2);
			break;
		case "touch":
			Engine.Touch (Int (W [1]));
			Engine.RunFrames (1);
			break;
		case "add":
			Add (W [1], W [2]);
			break;
		case "set":
			Set (W [1], W [2]);
			break;
		case "screen":
			Screen ();
			break;
		case "prefs":
			foreach (KeyValuePair<string, object> P in PlayerPrefs.All ()) {
				Console.WriteLine (P.Key + " = " + P.Value);
			}
			break;
		default:
			Console.WriteLine ("Unknown command: " + W [0]);
			break;
		}
		return true;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way on any machine locale.
	/// </summary>
	static int Int (string S) { return int.Parse (S, CultureInfo.InvariantCulture); }
	static float Num (string S) { return float.Parse (S, CultureInfo.InvariantCulture); }

	static void SetPref (string Key, int Value) {
		PlayerPrefs.SetInt (Key, Value);
		PlayerPrefs.Save ();
	}

	/// <summary>The first component of type T on an active object named Name, or null with a line that says why.</summary>
	static T Find<T> (string Name, string What) where T : Component {
		// GameObject.Find sees only active objects, so a hidden popup's button is reported as not
		// on screen.
		GameObject G = GameObject.Find (Name);
		T C = G ? G.GetComponent<T> () : null;
		if (!C) {
			Console.WriteLine ("No " + What + " " + Name + " on screen");
		}
		return C;
	}

	static void Click (string Name) {
		Button B = Find<Button> (Name, "button");
		if (!B) {
			return;
		}
		// A button that is not interactable is refused, as a real tap would be.
		if (!B.interactable) {
			Console.WriteLine ("Button " + Name + " is not interactable");
			return;
		}
		// The listeners run in the order they were added, which is how the several actions given
		// to a button in Scenes take effect.
		B.onClick.Invoke ();
		Engine.RunFrames (1);
	}

	static void Hold (string Name, bool Down) {
		HoldButton H = Find<HoldButton> (Name, "hold button");
		if (!H) {
			return;
		}
		if (Down) {
			H.onDown.Invoke ();
		} else {
			H.onUp.Invoke ();
		}
		Engine.RunFrames (1);
	}

	static void Slide (string Name, float Value) {
		Slider S = Find<Slider> (Name, "slider");
		if (!S) {
			return;
		}
		if (!S.interactable) {
			Console.WriteLine ("Slider " + Name + " is not interactable");
			return;
		}
		// Setting the value clamps it to the slider's range and raises onValueChanged when it
		// differs, which is how the power sliders reach Input_Control.
		S.value = Value;
		Engine.RunFrames (1);
	}

	static Type FindType (string Name) {
		foreach (Assembly A in Assemblies) {
			foreach (Type T in A.GetTypes ()) {
				// Only the short name is compared and namespaces are ignored; the first match
				// wins.
				if (T.Name == Name) {
					return T;
				}
			}
		}
		return null;
	}

	static void Add (string Name, string TypeName) {
		GameObject G = GameObject.Find (Name);
		Type T = FindType (TypeName);
		if (!G) {
			Console.WriteLine ("No object " + Name);
		} else if (T == null || !typeof (Component).IsAssignableFrom (T)) {
			Console.WriteLine ("No component type " + TypeName);
		} else {
			G.AddComponent (T);
			Engine.RunFrames (1);
		}
	}

	/// <summary>
	/// The path is a type name followed by members, e.g. "UI_Manager.StartTime". For a Component
	/// type the target is the first active instance. Other types are allowed only from the
	/// UnityEngine assembly, and their first member is then looked up as static.
	/// </summary>
	static void Set (string Path, string Value) {
		string[] P = Path.Split ('.');
		Type T = FindType (P [0]);
		object Target = null;
		if (T != null && typeof (Component).IsAssignableFrom (T)) {
			// T is known only at run time, so the generic FindObjectOfType is built through
			// reflection.
			Target = typeof (UnityEngine.Object).GetMethod ("FindObjectOfType").MakeGenericMethod (T).Invoke (null, null);
			if (Target == null) {
				Console.WriteLine ("No active " + P [0]);
				return;
			}
		} else if (T == null || T.Assembly != typeof (GameObject).Assembly) {
			Console.WriteLine ("No type " + P [0] + " to set");
			return;
		}
		for (int i = 1; i < P.Length; i++) {
			// Target is null only at the first step of a static path. Once a member value has been
			// fetched, instance members are searched.
			BindingFlags Flags = BindingFlags.Public | (Target == null ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo F = T.GetField (P [i], Flags);
			// A field is preferred over a property with the same name.
			PropertyInfo Prop = F == null ? T.GetProperty (P [i], Flags) : null;
			// Properties in the middle of the path only need to be read; only the last one must be
			// writable.
			if (F == null && (Prop == null || (i == P.Length - 1 && !Prop.CanWrite))) {
				Console.WriteLine ("No member " + P [i] + " to set on " + T.Name);
				return;
			}
			Type MemberType = F != null ? F.FieldType : Prop.PropertyType;
			if (i < P.Length - 1) {
				Target = F != null ? F.GetValue (Target) : Prop.GetValue (Target);
				// Later steps search the declared member type, not the runtime type of the value.
				T = MemberType;
				if (Target == null) {
					Console.WriteLine (P [i] + " is not set");
					return;
				}
				continue;
			}
			object V;
			if (MemberType.IsEnum) {
				V = Enum.Parse (MemberType, Value);
			} else {
				// "0.5" becomes a float and "true" a bool. A member type that Convert cannot
				// produce throws InvalidCastException, which Do reports as "Not a value".
				V = Convert.ChangeType (Value, MemberType, CultureInfo.InvariantCulture);
			}
			if (F != null) {
				F.SetValue (Target, V);
			} else {
				Prop.SetValue (Target, V);
			}
		}
	}

	static void Screen () {
		// Active objects only: buttons with their interactable state, hold buttons, enabled texts
		// with line breaks shown as " / ", and sliders to two decimals.
		foreach (GameObject G in Engine.World ()) {
			if (!G.activeInHierarchy) {
				continue;
			}
			Button B = G.GetComponent<Button> ();
			Text T = G.GetComponent<Text> ();
			Slider S = G.GetComponent<Slider> ();
			if (B) {
				Console.WriteLine ("button " + G.name + (B.interactable ? "" : " (not interactable)"));
			}
			if (G.GetComponent<HoldButton> ()) {
				Console.WriteLine ("hold " + G.name);
			}
			if (T && T.enabled) {
				Console.WriteLine ("text " + G.name + ": " + T.text.Replace ("\n", " / "));
			}
			if (S) {
				Console.WriteLine ("slider " + G.name + ": " + S.value.ToString ("F2", CultureInfo.InvariantCulture) + (S.interactable ? "" : " (not interactable)"));
			}
		}
	}
}

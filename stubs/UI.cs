// Stand-in for the game engine's UI types (UnityEngine.UI): texts, images, buttons, sliders and the
// graphic raycaster, plus a pointer-down / pointer-up holder that the host uses for hold buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> calls = new List<Action> ();
		public void AddListener (Action call) { calls.Add (call); }
		public void Invoke () { foreach (Action a in calls.ToArray ()) a (); }
	}

	public class UnityEvent<T>
	{
		List<Action<T>> calls = new List<Action<T>> ();
		public void AddListener (Action<T> call) { calls.Add (call); }
		public void Invoke (T value) { foreach (Action<T> a in calls.ToArray ()) a (value); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp (value, 0f, 1f); } }
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent ();
	}

	public class Slider : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent<float> onValueChanged = new UnityEvent<float> ();
		float current;

		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp (value, 0f, 1f);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke (v);
			}
		}
	}

	public class GraphicRaycaster : Behaviour { }

	/// <summary>Holds the calls of a hold button: what runs when it is pressed and when it is let go.</summary>
	public class HoldButton : MonoBehaviour
	{
		public UnityEvent onDown = new UnityEvent ();
		public UnityEvent onUp = new UnityEvent ();
	}
}

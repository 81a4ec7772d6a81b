// Stand-in for the game engine's math types (UnityEngine): vectors, quaternions with the engine's
// Z-X-Y Euler order, colours, rectangles, Mathf and the small enums the scripts name.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Reflect (Vector3 direction, Vector3 normal) { return direction - 2f * Dot (direction, normal) * normal; }
		public override string ToString () { return "(" + x.ToString ("F2") + ", " + y.ToString ("F2") + ", " + z.ToString ("F2") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		// Applied about Z first, then X, then Y, as the engine does.
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public static Quaternion Euler (float ex, float ey, float ez)
		{
			float r = Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion ((float)Math.Sin (ex * r), 0, 0, (float)Math.Cos (ex * r));
			Quaternion qy = new Quaternion (0, (float)Math.Sin (ey * r), 0, (float)Math.Cos (ey * r));
			Quaternion qz = new Quaternion (0, 0, (float)Math.Sin (ez * r), (float)Math.Cos (ez * r));
			return qy * qx * qz;
		}

		public Vector3 eulerAngles {
			get {
				float sx = Mathf.Clamp (2f * (w * x - y * z), -1f, 1f);
				float ex = (float)Math.Asin (sx);
				float ey, ez;
				if (Math.Abs (sx) > 0.9999f) {
					ey = (float)Math.Atan2 (-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				} else {
					ey = (float)Math.Atan2 (2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2 (2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
				}
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360f), Mathf.Repeat (ey * Mathf.Rad2Deg, 360f), Mathf.Repeat (ez * Mathf.Rad2Deg, 360f));
			}
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			// A zero or near-zero forward gives identity here with no message, whereas Unity also
			// logs that the look rotation viewing vector is zero.
			if (f.magnitude < 1e-5f) return identity;
			float yaw = (float)Math.Atan2 (f.x, f.z) * Mathf.Rad2Deg;
			float pitch = -(float)Math.Asin (Mathf.Clamp (f.y, -1f, 1f)) * Mathf.Rad2Deg;
			return Euler (pitch, yaw, 0f);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp (t, 0f, 1f);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.01745329f;

		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Repeat (float t, float length) { return Clamp (t - (float)Math.Floor (t / length) * length, 0f, length); }

		public static float PingPong (float t, float length)
		{
			t = Repeat (t, length * 2f);
			return length - Math.Abs (t - length);
		}

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			if (Math.Abs (target - current) <= maxDelta) return target;
			return current + Math.Sign (target - current) * maxDelta;
		}

		public static float MoveTowardsAngle (float current, float target, float maxDelta)
		{
			float delta = Repeat (target - current, 360f);
			if (delta > 180f) delta -= 360f;
			if (-maxDelta < delta && delta < maxDelta) return target;
			return MoveTowards (current, current + delta, maxDelta);
		}

		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0f, 1f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	/// <summary>
	/// These members number 0 to 5 in the order listed, unlike Unity, where each key has its own
	/// value (Backspace is 8, Space is 32), so any code that casts a KeyCode to int sees different
	/// numbers here.
	/// </summary>
	public enum KeyCode { None, Backspace, Space, F, Mouse0, Mouse1 }
	public enum TextureFormat { RGB24 = 3 }
}

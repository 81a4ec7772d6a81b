// Stand-in for the game engine's drawing and media types (UnityEngine): renderers, materials, line
// renderers, audio sources, canvas groups, textures with a real PNG encoder, and sprites. Nothing
// is drawn and nothing is heard: they keep the values that the scripts set.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material () { }
		public Material (Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>
		/// The first read makes a blank white material, while Unity gives each renderer its own
		/// copy of the shared material.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material ()); } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[3];

		public void SetPosition (int index, Vector3 position)
		{
			// An index past the end grows the array here, while Unity reports it as out of bounds.
			if (index >= positions.Length) Array.Resize (ref positions, index + 1);
			positions [index] = position;
		}

		public Vector3 GetPosition (int index) { return positions [index]; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		/// <summary>How many times Play was called.</summary>
		public int plays;
		public void Play () { plays++; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		/// <summary>
		/// Rect and pivot are dropped, while Unity's sprite keeps both.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		byte[] rgb;

		/// <summary>
		/// Format and mipChain are ignored, and every pixel is three bytes of red, green and blue.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			rgb = new byte[width * height * 3];
		}

		// The stand-in screen has no pixels, so what is read stays black.
		public void ReadPixels (Rect source, int destX, int destY) { Array.Clear (rgb, 0, rgb.Length); }
		public void Apply () { }

		public byte[] EncodeToPNG ()
		{
			MemoryStream raw = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (raw, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--) {
					z.WriteByte (0);
					z.Write (rgb, y * width * 3, width * 3);
				}
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian (header, 0, (uint)width);
			BigEndian (header, 4, (uint)height);
			header [8] = 8;
			header [9] = 2;
			Chunk (png, "IHDR", header);
			Chunk (png, "IDAT", raw.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void BigEndian (byte[] b, int at, uint v)
		{
			b [at] = (byte)(v >> 24); b [at + 1] = (byte)(v >> 16); b [at + 2] = (byte)(v >> 8); b [at + 3] = (byte)v;
		}

		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] word = new byte[4];
			BigEndian (word, 0, (uint)data.Length);
			s.Write (word, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body [i] = (byte)type [i];
			Array.Copy (data, 0, body, 4, data.Length);
			s.Write (body, 0, body.Length);
			BigEndian (word, 0, Crc (body));
			s.Write (word, 0, 4);
		}

		static uint Crc (byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data) {
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}
}

// Stand-in for the Unity engine: textures, sprites, cameras, renderers, audio, GUI labels and 2D colliders,
// plainly, with no rendering, no audio and no real physics. What they hold shows in the scene print.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>Takes the size of PNG or JPEG data; the pixels themselves stay blank.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				width = BigEndian(data, 16, 4);
				height = BigEndian(data, 20, 4);
				return true;
			}
			for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + BigEndian(data, i + 2, 2))
				if (data[i + 1] == 0xC0 || data[i + 1] == 0xC2)
				{
					height = BigEndian(data, i + 5, 2);
					width = BigEndian(data, i + 7, 2);
					return true;
				}
			return false;
		}

		/// <summary>
		/// Unity copies pixels from the screen into the texture here. In this stub both ReadPixels
		/// and Apply do nothing, so the pixels stay blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A valid PNG of the texture's size, all black.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new byte[height * (1 + 3 * width)];
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal)) zlib.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteBigEndian(header, 0, width);
			WriteBigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			var length = new byte[4];
			WriteBigEndian(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			png.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var sum = new byte[4];
			WriteBigEndian(sum, 0, (int)~crc);
			png.Write(sum, 0, 4);
		}

		static int BigEndian(byte[] data, int at, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++) value = value << 8 | data[at + i];
			return value;
		}

		static void WriteBigEndian(byte[] data, int at, int value)
		{
			for (int i = 0; i < 4; i++) data[at + i] = (byte)(value >> (24 - 8 * i));
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot that Unity would use are ignored. The sprite is only named, after
			// the texture or else its size, so that it can be told apart in the scene print.
			return new Sprite { name = texture.name ?? texture.width + "x" + texture.height };
		}
	}

	/// <summary>An orthographic camera; the view is orthographicSize high on each side of its centre.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x / (2 * HalfWidth) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - 0.5f) * 2 * HalfWidth, (position.y - 0.5f) * 2 * orthographicSize, position.z);
		}

		internal override string Describe() { return "camera size=" + Driver.Format(orthographicSize) + " background" + Driver.Format(backgroundColor); }
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override string Describe() { return "sprite=" + Driver.Name(sprite) + Driver.Format(color); }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;

		internal override string Describe() { return "text=\"" + text + "\""; }
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	/// <summary>Plays nothing: it keeps the clip and counts the plays for the scene print.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool m_playing;
		int m_plays;

		public void Play() { m_playing = true; m_plays++; }
		public void Stop() { m_playing = false; }

		internal override string Describe()
		{
			return m_plays == 0 ? null : "audio=" + Driver.Name(clip) + (m_playing && loop ? " playing" : " stopped") + " plays=" + m_plays;
		}
	}

	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Labels are kept for the frame's scene print.</summary>
	public static class GUI
	{
		/// <summary>
		/// Nothing is drawn: the position and style are ignored, and only the text is recorded,
		/// whereas Unity draws the label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Driver.s_labels.Add(text); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>
		/// The boxes are taken as axis-aligned and centred on the transform, so rotation and
		/// collider offset are ignored, unlike Unity's 2D physics. The strict comparison means
		/// boxes that only touch edges do not overlap.
		/// </summary>
		internal bool Overlaps(BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position, ha = Half(), hb = other.Half();
			return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y;
		}

		Vector3 Half() { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Vector3(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2); }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other) { gameObject = other.gameObject; }
		public GameObject gameObject { get; }
	}
}

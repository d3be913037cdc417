// Stand-in for the Unity engine: sprites, textures, materials, renderers and particle systems (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
		}
	}

	public abstract class Texture : Object
	{
		public abstract int width { get; }

		public abstract int height { get; }
	}

	/// <summary>A texture that keeps its pixels, row by row from the bottom left.</summary>
	public class Texture2D : Texture
	{
		private int m_Width;
		private int m_Height;
		internal Color32[] pixels;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			pixels = new Color32[width * height];
		}

		public override int width
		{
			get { return m_Width; }
		}

		public override int height
		{
			get { return m_Height; }
		}

		/// <summary>
		/// Takes the size from a PNG (IHDR) or JPEG (SOF) header and resizes the texture to it; the pixels
		/// are not decoded and stay blank. False, with the texture unchanged, for other data.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h)) {
				return false;
			}
			m_Width = w;
			m_Height = h;
			pixels = new Color32[w * h];
			return true;
		}

		private static int BigEndian(byte[] data, int at, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++) {
				value = (value << 8) | data[at + i];
			}
			return value;
		}

		private static bool ReadPngSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24) {
				return false;
			}
			for (int i = 0; i < signature.Length; i++) {
				if (data[i] != signature[i]) {
					return false;
				}
			}
			// The first chunk is IHDR: length (4), type (4), then width and height (4 each, big endian).
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') {
				return false;
			}
			w = BigEndian(data, 16, 4);
			h = BigEndian(data, 20, 4);
			return true;
		}

		private static bool ReadJpegSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) {
				return false;
			}
			int at = 2;
			while (at + 3 < data.Length) {
				if (data[at] != 0xFF) {
					return false;
				}
				byte marker = data[at + 1];
				if (marker == 0xFF) {
					at++;
					continue;
				}
				// Markers without a length: TEM, RST0..RST7, SOI.
				if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8)) {
					at += 2;
					continue;
				}
				if (marker == 0xD9 || marker == 0xDA) {
					return false;
				}
				int length = BigEndian(data, at + 2, 2);
				// SOF0..SOF15 except DHT (C4), JPG (C8) and DAC (CC): length (2), precision (1), height (2), width (2).
				bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (frame) {
					if (at + 9 > data.Length) {
						return false;
					}
					h = BigEndian(data, at + 5, 2);
					w = BigEndian(data, at + 7, 2);
					return true;
				}
				at += 2 + length;
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		private Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		/// <summary>The pivot in pixels from the bottom left of rect.</summary>
		public Vector2 pivot { get; private set; }

		public float pixelsPerUnit { get; private set; }

		/// <summary>The sprite's extent in its own units, around the pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
				Vector3 center = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
				return new Bounds(center, size);
			}
		}

		/// <summary>A sprite over rect of texture; pivot is relative (0..1) to rect.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies a rectangle of pixels from src to dst. A rectangle that does not lie inside src
		/// (or does not fit in dst) is an error, as in Unity.
		/// </summary>
		public static void CopyTexture(Texture src, int srcElement, int srcMip, int srcX, int srcY, int srcWidth, int srcHeight, Texture dst, int dstElement, int dstMip, int dstX, int dstY)
		{
			Texture2D from = (Texture2D)src;
			Texture2D to = (Texture2D)dst;
			if (srcX < 0 || srcY < 0 || srcWidth < 0 || srcHeight < 0 || srcX + srcWidth > from.width || srcY + srcHeight > from.height) {
				throw new ArgumentException("Graphics.CopyTexture called with region not fitting in source element (" +
					srcX + ", " + srcY + ", " + srcWidth + "x" + srcHeight + " in " + from.width + "x" + from.height + ")");
			}
			if (dstX < 0 || dstY < 0 || dstX + srcWidth > to.width || dstY + srcHeight > to.height) {
				throw new ArgumentException("Graphics.CopyTexture called with region not fitting in destination element (" +
					dstX + ", " + dstY + ", " + srcWidth + "x" + srcHeight + " in " + to.width + "x" + to.height + ")");
			}
			for (int row = 0; row < srcHeight; row++) {
				Array.Copy(from.pixels, (srcY + row) * from.width + srcX, to.pixels, (dstY + row) * to.width + dstX, srcWidth);
			}
		}
	}

	public class Shader : Object
	{
		private Shader()
		{
		}

		/// <summary>Every shader name is known: a shader with that name.</summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}
	}

	public class Renderer : Component
	{
		public Material material { get; set; }

		public int sortingOrder { get; set; }

		/// <summary>The world-space box around what the renderer draws.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		private Vector2 m_Size;
		private bool m_SizeSet;

		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;

		/// <summary>The drawn size in local units: the sprite's size until the game sets one.</summary>
		public Vector2 size
		{
			get
			{
				if (m_SizeSet) {
					return m_Size;
				}
				if (sprite == null) {
					return new Vector2(0, 0);
				}
				Vector3 spriteSize = sprite.bounds.size;
				return new Vector2(spriteSize.x, spriteSize.y);
			}
			set
			{
				m_Size = value;
				m_SizeSet = true;
			}
		}

		/// <summary>The world-space box around the drawn rectangle, following position, rotation and scale.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) {
					return base.bounds;
				}
				Vector3 center = sprite.bounds.center;
				Vector2 extent = size * 0.5f;
				float minX = float.PositiveInfinity, minY = float.PositiveInfinity, minZ = float.PositiveInfinity;
				float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity, maxZ = float.NegativeInfinity;
				for (int corner = 0; corner < 4; corner++) {
					float x = center.x + ((corner & 1) == 0 ? -extent.x : extent.x);
					float y = center.y + ((corner & 2) == 0 ? -extent.y : extent.y);
					Vector3 world = transform.TransformPoint(new Vector3(x, y, 0));
					minX = Math.Min(minX, world.x);
					minY = Math.Min(minY, world.y);
					minZ = Math.Min(minZ, world.z);
					maxX = Math.Max(maxX, world.x);
					maxY = Math.Max(maxY, world.y);
					maxZ = Math.Max(maxZ, world.z);
				}
				return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, (minZ + maxZ) / 2),
					new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}

// Stand-in for the engine's rendering types (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, Material,
// Shader, Texture, Texture2D, RenderTexture, Sprite, Light), written from the game's callers. Nothing is drawn: plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }

		/// <summary>Any name finds a shader of that name (there are no shader assets in the stand-in).</summary>
		public static Shader Find(string name)
		{
			// Each call makes a new Shader with the name asked for, whatever it is; Unity's
			// Shader.Find gives null when no shader of that name exists.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	/// <summary>Material: properties kept by name ("_Color" is color, "_MainTex" the main texture).</summary>
	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
		private int _ownerId;

		// An Instantiate copy (a memberwise copy) gets its own property tables.
		private void Own()
		{
			if (_ownerId == GetInstanceID())
				return;
			_ownerId = GetInstanceID();
			_colors = new Dictionary<string, Color>(_colors);
			_floats = new Dictionary<string, float>(_floats);
			_textures = new Dictionary<string, Texture>(_textures);
			_offsets = new Dictionary<string, Vector2>(_offsets);
			_scales = new Dictionary<string, Vector2>(_scales);
		}

		public Material(Shader shader)
		{
			_ownerId = GetInstanceID();
			this.shader = shader;
			name = shader != null ? shader.name : "Material";
		}

		public Material(Material source)
		{
			_ownerId = GetInstanceID();
			if (source == null)
				return;
			name = source.name;
			shader = source.shader;
			source.Own();
			foreach (KeyValuePair<string, Color> p in source._colors) _colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source._floats) _floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source._textures) _textures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source._offsets) _offsets[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source._scales) _scales[p.Key] = p.Value;
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			Own();
			Color c;
			return _colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color) { Own(); _colors[propertyName] = color; }

		public Texture GetTexture(string propertyName)
		{
			Own();
			Texture t;
			return _textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture) { Own(); _textures[propertyName] = texture; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Own();
			Vector2 v;
			return _offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0f, 0f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { Own(); _offsets[propertyName] = offset; }

		public void SetTextureScale(string propertyName, Vector2 scale) { Own(); _scales[propertyName] = scale; }

	}

	/// <summary>Renderer: a Component with enabled (as in the engine). material/materials copy the shared ones on first access.</summary>
	public class Renderer : Component
	{
		private Material[] _shared = new Material[0];
		private bool[] _owned = new bool[0];
		private int _ownerId;

		public Renderer()
		{
			_ownerId = GetInstanceID();
		}

		// An Instantiate copy shares the original's materials (as shared ones) but not its arrays.
		private void Own()
		{
			if (_ownerId == GetInstanceID())
				return;
			_ownerId = GetInstanceID();
			_shared = (Material[])_shared.Clone();
			_owned = new bool[_shared.Length];
		}

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { Own(); return _shared.Length > 0 ? _shared[0] : null; }
			set
			{
				Own();
				if (_shared.Length == 0)
					sharedMaterials = new Material[] { value };
				else
				{
					_shared[0] = value;
					_owned[0] = false;
				}
			}
		}

		public Material[] sharedMaterials
		{
			get { Own(); return (Material[])_shared.Clone(); }
			set
			{
				_shared = value == null ? new Material[0] : (Material[])value.Clone();
				_owned = new bool[_shared.Length];
			}
		}

		private Material Owned(int i)
		{
			Own();
			if (!_owned[i] && _shared[i] != null)
			{
				Material copy = new Material(_shared[i]);
				copy.name = _shared[i].name + " (Instance)";
				_shared[i] = copy;
			}
			_owned[i] = true;
			return _shared[i];
		}

		public Material material
		{
			get { Own(); return _shared.Length > 0 ? Owned(0) : null; }
			set
			{
				sharedMaterial = value;
				_owned[0] = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Own();
				Material[] result = new Material[_shared.Length];
				for (int i = 0; i < _shared.Length; i++)
					result[i] = Owned(i);
				return result;
			}
			set
			{
				sharedMaterials = value;
				for (int i = 0; i < _owned.Length; i++)
					_owned[i] = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		private List<Vector3> _positions = new List<Vector3>();
		private int _lineOwnerId;

		public LineRenderer()
		{
			_lineOwnerId = GetInstanceID();
		}

		private List<Vector3> Positions
		{
			get
			{
				if (_lineOwnerId != GetInstanceID())
				{
					_lineOwnerId = GetInstanceID();
					_positions = new List<Vector3>(_positions);
				}
				return _positions;
			}
		}

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		/// <summary>
		/// Grows the position list to fit any index, and there is no positionCount; Unity's
		/// LineRenderer does not grow on SetPosition, so there an index at or past positionCount is
		/// an error.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
			while (Positions.Count <= index)
				Positions.Add(new Vector3(0f, 0f, 0f));
			Positions[index] = position;
		}

	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A texture with a real pixel array (clear black at first).</summary>
	public class Texture2D : Texture
	{
		private Color[] _pixels;

		private int _ownerId;

		private Color[] Pixels
		{
			get
			{
				if (_ownerId != GetInstanceID())
				{
					_ownerId = GetInstanceID();
					_pixels = (Color[])_pixels.Clone();
				}
				return _pixels;
			}
		}

		/// <summary>A texture loaded from Resources: a blank 1x1 placeholder of the file.</summary>
		private Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height)
		{
			_ownerId = GetInstanceID();
			this.width = width;
			this.height = height;
			_pixels = new Color[Math.Max(0, width * height)];
		}

		/// <summary>A real PNG (8-bit RGBA) of the pixel array.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = Pixels[y * width + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				raw.WriteTo(zs);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)width);
			WriteBE(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}

		private static void WriteBE(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteBE(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			WriteBE(crc, 0, Crc32(body));
			s.Write(crc, 0, 4);
		}

		private static uint Crc32(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	/// <summary>
	/// Only the static active slot is kept; Unity's RenderTexture also has constructors taking
	/// width, height and depth, which this stub lacks.
	/// </summary>
	public class RenderTexture : Texture
	{

		public static RenderTexture active { get; set; }
	}

	/// <summary>A sprite: a rect of a texture. A blank one: Sprite.Create(new Texture2D(1,1), new Rect(0,0,1,1), Vector2.zero).</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>Pivot in pixels from the rect's bottom left, as in the engine.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit;
			s.name = texture != null ? texture.name : "Sprite";
			return s;
		}

		/// <summary>Local-space bounds (in units) around the pivot.</summary>
		public Bounds bounds
		{
			get
			{
				float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
				Vector3 center = new Vector3(w / 2f - pivot.x / pixelsPerUnit, h / 2f - pivot.y / pixelsPerUnit, 0f);
				return new Bounds(center, new Vector3(w, h, 0f));
			}
		}
	}

	/// <summary>
	/// Unlike Unity's Light, this one adds nothing to Behaviour: there is no color, intensity,
	/// range or type to set.
	/// </summary>
	public class Light : Behaviour
	{
	}
}

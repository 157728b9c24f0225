// Stand-in for Unity's Renderer, Material, Shader, Texture, Texture2D, Light and GL: state holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// The object's own copy of its shared material, made on first use (as Unity does).
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m == null || !ReferenceEquals(m.owner, this))
				{
					m = m != null ? new Material(m) : new Material((Shader)null);
					m.name += " (Instance)";
					m.owner = this;
					sharedMaterial = m;
				}
				return m;
			}
			set { sharedMaterial = value; }
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Renderer owner;

		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

		/// <summary>
		/// Always true and sets up nothing, unlike Unity, which prepares the pass for GL drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Shader : Object
	{
		public static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();

		public static void SetGlobalColor(string propertyName, Color color) { globals[propertyName] = color; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { globals[propertyName] = vec; }
		/// <summary>
		/// Does nothing, where Unity loads all shaders ahead of use.
		/// </summary>
		public static void WarmupAllShaders() { }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	// Immediate-mode drawing: nothing is drawn.
	public static class GL
	{
		public const int LINES = 1;

		public static void Begin(int mode) { }
		public static void Color(Color c) { }
		public static void End() { }
		public static void LoadOrtho() { }
		public static void PopMatrix() { }
		public static void PushMatrix() { }
		public static void Vertex(Vector3 v) { }
	}
}

// Stand-in for Unity's Material, Shader and Font: they keep their values (shader, colour, textures, render queue); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		// A named placeholder: no shader source exists here, so any name is found.
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Shader m_shader;
		int m_queue = -1;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;   // the renderer that made this copy for its own use (Renderer.material)

		public Material(Shader shader) { m_shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name;
			m_shader = source.m_shader;
			m_queue = source.m_queue;
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}
		Material() { }

		public Shader shader { get { return m_shader; } set { m_shader = value; } }
		// -1 means "the shader's queue"; the Geometry queue (2000) is given then.
		public int renderQueue { get { return m_queue < 0 ? 2000 : m_queue; } set { m_queue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float v) { floats[propertyName] = v; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public bool HasProperty(string propertyName) { return true; }
		// Activates a pass for immediate drawing: nothing is drawn here.
		public bool SetPass(int pass) { return true; }
	}

	public class Font : Object
	{
		Material m_material;
		// A font always has its material; a placeholder font gets a blank one.
		public Material material
		{
			get { if (m_material == null) { m_material = new Material((Shader)null); m_material.name = name; } return m_material; }
			set { m_material = value; }
		}
	}
}

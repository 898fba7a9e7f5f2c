// Stand-in for the Unity engine: Material, a shader and the property values scripts set on it (held, not drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		class Values
		{
			public Dictionary<string, Color> colors = new Dictionary<string, Color>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
			public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
			public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
			public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

			public Values Copy()
			{
				Values v = new Values();
				v.colors = new Dictionary<string, Color>(colors);
				v.floats = new Dictionary<string, float>(floats);
				v.vectors = new Dictionary<string, Vector4>(vectors);
				v.textures = new Dictionary<string, Texture>(textures);
				v.offsets = new Dictionary<string, Vector2>(offsets);
				v.scales = new Dictionary<string, Vector2>(scales);
				return v;
			}
		}

		Values m_values = new Values();
		// Instantiate copies fields one by one, so a copy starts out sharing the values; it takes its own before writing.
		Material m_valuesOwner;

		public Material(Shader shader)
		{
			this.shader = shader;
			m_valuesOwner = this;
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_values = source.m_values.Copy();
			m_valuesOwner = this;
			name = source.name;
		}

		Values Writable
		{
			get
			{
				if (!ReferenceEquals(m_valuesOwner, this))
				{
					m_values = m_values.Copy();
					m_valuesOwner = this;
				}
				return m_values;
			}
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public bool HasProperty(string propertyName)
		{
			return m_values.colors.ContainsKey(propertyName) || m_values.floats.ContainsKey(propertyName) || m_values.vectors.ContainsKey(propertyName) || m_values.textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { Writable.colors[propertyName] = color; }
		public Color GetColor(string propertyName)
		{
			Color c;
			return m_values.colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value) { Writable.floats[propertyName] = value; }
		public float GetFloat(string propertyName)
		{
			float f;
			return m_values.floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }

		public void SetVector(string propertyName, Vector4 vector) { Writable.vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return m_values.vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero;
		}

		public void SetTexture(string propertyName, Texture texture) { Writable.textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_values.textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { Writable.offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_values.offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale) { Writable.scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return m_values.scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_values = mat.m_values.Copy();
			m_valuesOwner = this;
		}
	}
}

// Stand-in for the Unity engine: Material, a shader and the property values scripts set on it (held, not drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		class Values
		{
			public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
			public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
			public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

			public Values Copy()
			{
				Values v = new Values();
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

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// SetColor and SetFloat discard their values in this stub, unlike Unity, which stores them
		/// on the material for GetColor and GetFloat.
		/// </summary>
		public void SetColor(string propertyName, Color color) { }

		public void SetFloat(string propertyName, float value) { }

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
	}
}

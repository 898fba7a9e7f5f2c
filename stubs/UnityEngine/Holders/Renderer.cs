// Stand-in for the Unity engine: Renderer and its kinds (MeshRenderer, SpriteRenderer); they hold their
// materials and settings (nothing is drawn). A renderer starts with one default material, as one made in the editor has.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials;
		bool m_instanced;

		public bool enabled { get; set; } = true;
		public Bounds bounds { get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); } }

		Material[] Shared
		{
			get
			{
				if (m_materials == null)
				{
					Material defaultMaterial = new Material(Shader.Find("Standard"));
					defaultMaterial.name = "Default-Material";
					m_materials = new Material[] { defaultMaterial };
				}
				return m_materials;
			}
		}

		// The first use of material/materials gives this renderer its own copies, as the engine does.
		void Instance()
		{
			if (m_instanced) return;
			Material[] shared = Shared;
			Material[] own = new Material[shared.Length];
			for (int i = 0; i < shared.Length; i++)
			{
				if (shared[i] == null) continue;
				own[i] = new Material(shared[i]);
				own[i].name = shared[i].name + " (Instance)";
			}
			m_materials = own;
			m_instanced = true;
		}

		public Material sharedMaterial
		{
			get { Material[] m = Shared; return m.Length > 0 ? m[0] : null; }
			set { SetFirst(value); m_instanced = false; }
		}

		public Material material
		{
			get { Instance(); return m_materials.Length > 0 ? m_materials[0] : null; }
			set { SetFirst(value); m_instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; m_instanced = true; }
		}

		void SetFirst(Material value)
		{
			Material[] current = Shared;
			Material[] next = new Material[Math.Max(1, current.Length)];
			Array.Copy(current, next, current.Length);
			next[0] = value;
			m_materials = next;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}
}

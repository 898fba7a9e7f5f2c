// Stand-in for the Unity engine: Shader, known by name (nothing is compiled or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly List<string> s_propertyNames = new List<string>();

		Shader() { }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				s_shaders[name] = shader;
			}
			return shader;
		}

		public static int PropertyToID(string name)
		{
			int id = s_propertyNames.IndexOf(name);
			if (id >= 0) return id;
			s_propertyNames.Add(name);
			return s_propertyNames.Count - 1;
		}

		public bool isSupported { get { return true; } }
	}
}

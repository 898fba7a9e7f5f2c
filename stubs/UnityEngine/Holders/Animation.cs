// Stand-in for the Unity engine: Animation and Animator. They hold what scripts set (clip names, parameters)
// and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { m_bools[name] = value; }
		public void SetInteger(string name, int value) { m_ints[name] = value; }
	}
}

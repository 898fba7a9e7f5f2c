// Stand-in for the Unity engine: Animation and Animator. They hold what scripts set (clip names, parameters)
// and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public bool legacy { get; set; }
	}

	public class Animation : Behaviour
	{
		string m_playing;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public bool isPlaying { get { return m_playing != null; } }

		public bool Play()
		{
			if (clip == null) return false;
			m_playing = clip.name;
			return true;
		}

		public bool Play(string animation)
		{
			m_playing = animation;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public bool IsPlaying(string name) { return m_playing == name; }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }
		public void Rewind() { }
		public void Sample() { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly HashSet<string> m_triggers = new HashSet<string>();

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }

		public void SetBool(string name, bool value) { m_bools[name] = value; }
		public bool GetBool(string name) { bool v; return m_bools.TryGetValue(name, out v) && v; }
		public void SetInteger(string name, int value) { m_ints[name] = value; }
		public int GetInteger(string name) { int v; return m_ints.TryGetValue(name, out v) ? v : 0; }
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { float v; return m_floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetTrigger(string name) { m_triggers.Add(name); }
		public void ResetTrigger(string name) { m_triggers.Remove(name); }
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Rebind() { }
	}
}

// Stand-in for the Unity engine: the timers behind MonoBehaviour.Invoke/InvokeRepeating (scaled time, fired once a frame after Update).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Invoker
	{
		sealed class Entry
		{
			public MonoBehaviour owner;
			public string methodName;
			public MethodInfo method;
			public double due;
			public float repeatRate;	// negative: fire once
			public bool cancelled;
		}

		static readonly List<Entry> s_entries = new List<Entry>();

		/// <summary>
		/// A repeat rate of zero is accepted here and then fires every frame, while Unity rejects a
		/// repeat rate not larger than 0.00001 with an exception.
		/// </summary>
		public static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			MethodInfo method = Lifecycle.FindMessageMethod(owner.GetType(), methodName, null);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Entry entry = new Entry();
			entry.owner = owner;
			entry.methodName = methodName;
			entry.method = method;
			entry.due = Time.s_time + time;
			entry.repeatRate = repeatRate;
			s_entries.Add(entry);
		}

		public static void Cancel(MonoBehaviour owner, string methodName)
		{
			foreach (Entry entry in s_entries)
			{
				if (entry.owner == (object)owner && (methodName == null || entry.methodName == methodName))
					entry.cancelled = true;
			}
			s_entries.RemoveAll(e => e.cancelled);
		}

		/// <summary>Fires the timers that are due (called once a frame by the frame loop).</summary>
		public static void RunDue()
		{
			foreach (Entry entry in s_entries.ToArray())
			{
				if (entry.cancelled || entry.due > Time.s_time)
					continue;
				if (entry.owner.IsDestroyed)
				{
					entry.cancelled = true;
					continue;
				}
				if (entry.repeatRate < 0f)
					entry.cancelled = true;
				else
					entry.due += entry.repeatRate;
				Lifecycle.Call(entry.owner, entry.method, null);
			}
			s_entries.RemoveAll(e => e.cancelled);
		}

		public static void Clear() { s_entries.Clear(); }
	}
}

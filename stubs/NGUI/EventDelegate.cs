// Stand-in for NGUI's EventDelegate: a callback held in a list (onClick, onSubmit, onFinished...) and run when the event happens.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;

	Callback m_callback;
	MonoBehaviour m_target;
	string m_methodName;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	/// <summary>
	/// A callback named by its method, as an inspector sets it: the target's public or private
	/// method with no parameters.
	/// </summary>
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_target = target;
		m_methodName = methodName;
	}

	public bool Execute()
	{
		if (m_callback != null)
		{
			m_callback();
			return true;
		}
		if (m_target != null && !string.IsNullOrEmpty(m_methodName))
		{
			MethodInfo method = null;
			for (System.Type type = m_target.GetType(); type != null && method == null; type = type.BaseType)
			{
				method = type.GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			}
			if (method != null)
			{
				method.Invoke(m_target, null);
				return true;
			}
		}
		return false;
	}

	bool Matches(Callback call)
	{
		return m_callback != null && m_callback.Equals(call);
	}

	/// <summary>
	/// Runs every delegate in the list in order; one-shot ones are removed once run.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				list.RemoveAt(i);
				continue;
			}
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>
	/// Adds the callback unless the list holds it already; returns its entry.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Matches(callback)) return del;
		}
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Matches(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

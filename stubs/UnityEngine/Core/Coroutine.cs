// Stand-in for the Unity engine: UnityEngine.Coroutine and the scheduler that resumes coroutines in the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine }

		static readonly List<Coroutine> s_running = new List<Coroutine>();
		static int s_passId;

		readonly MonoBehaviour m_owner;
		readonly IEnumerator m_routine;
		readonly string m_methodName;
		readonly List<IEnumerator> m_stack = new List<IEnumerator>();	// nested IEnumerators, innermost last
		bool m_finished;
		Wait m_wait;
		int m_waitFrame;
		int m_waitPass;
		double m_waitUntil;
		Coroutine m_waitFor;
		List<Coroutine> m_waiters;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
			m_stack.Add(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// This stub logs an error and returns null for a null routine, whereas Unity's
			// StartCoroutine throws a NullReferenceException.
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy)
			{
				// This stub logs it as a warning; Unity reports this message as an error.
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine, methodName);
			s_running.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		/// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
		void Step()
		{
			m_wait = Wait.None;
			while (!m_finished)
			{
				int top = m_stack.Count - 1;
				IEnumerator routine = m_stack[top];
				bool moved;
				try
				{
					moved = routine.MoveNext();
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
					Finish(false);
					return;
				}
				if (m_finished)
					return;
				if (!moved)
				{
					m_stack.RemoveAt(top);
					if (m_stack.Count == 0)
					{
						Finish(true);
						return;
					}
					continue;
				}
				object yielded = routine.Current;
				if (yielded is IEnumerator)
				{
					m_stack.Add((IEnumerator)yielded);
					continue;
				}
				m_waitFrame = Time.frameCount;
				m_waitPass = s_passId;
				Coroutine other = yielded as Coroutine;
				if (other != null)
				{
					if (other.m_finished)
						continue;
					m_wait = Wait.Coroutine;
					m_waitFor = other;
					if (other.m_waiters == null)
						other.m_waiters = new List<Coroutine>();
					other.m_waiters.Add(this);
				}
				else if (yielded is WaitForSeconds)
				{
					m_wait = Wait.Seconds;
					m_waitUntil = Time.s_time + ((WaitForSeconds)yielded).m_Seconds;
				}
				else if (yielded is WaitForEndOfFrame)
					m_wait = Wait.EndOfFrame;
				else if (yielded is WaitForFixedUpdate)
					m_wait = Wait.FixedUpdate;
				else
					m_wait = Wait.NextFrame;	// null, 0 or anything else: the next frame
				return;
			}
		}

		void Finish(bool completed)
		{
			if (m_finished)
				return;
			m_finished = true;
			s_running.Remove(this);
			if (!completed || m_waiters == null)
				return;
			foreach (Coroutine waiter in m_waiters)
			{
				if (!waiter.m_finished && waiter.m_wait == Wait.Coroutine && waiter.m_waitFor == this)
				{
					waiter.m_waitFor = null;
					waiter.Step();
				}
			}
		}

		/// <summary>Resumes the coroutines whose wait of this kind is over (NextFrame covers WaitForSeconds too).</summary>
		internal static void RunPass(Wait kind)
		{
			int pass = ++s_passId;
			foreach (Coroutine coroutine in s_running.ToArray())
			{
				if (coroutine.m_finished || coroutine.m_waitPass >= pass)
					continue;
				if (coroutine.m_owner.IsDestroyed)
				{
					coroutine.Finish(false);
					continue;
				}
				bool resume;
				if (kind == Wait.NextFrame)
				{
					resume = coroutine.m_waitFrame < Time.frameCount &&
						(coroutine.m_wait == Wait.NextFrame || (coroutine.m_wait == Wait.Seconds && Time.s_time >= coroutine.m_waitUntil));
				}
				else
					resume = coroutine.m_wait == kind;
				if (resume)
					coroutine.Step();
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine, string methodName)
		{
			foreach (Coroutine running in s_running.ToArray())
			{
				if (running.m_owner != (object)owner)
					continue;
				if ((coroutine != null && running == coroutine) ||
					(routine != null && running.m_routine == routine) ||
					(methodName != null && running.m_methodName == methodName))
				{
					running.Finish(false);
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine running in s_running.ToArray())
			{
				if (running.m_owner == (object)owner)
					running.Finish(false);
			}
		}

		internal static void Clear()
		{
			s_running.Clear();
			s_passId = 0;
		}
	}
}

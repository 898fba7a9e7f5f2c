using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a current state of type T and the times it was entered, in real and in game time.
/// SetState calls StateExited with the old and new state, then StateEntered; UpdateState calls
/// StateUpdated with the time spent in the current state.
/// </summary>
public class SimpleStateMachine<T>
{
	public Action<T> StateEntered;
	public Action<T, T> StateExited;
	public Action<T, float, float> StateUpdated;

	private T m_state;
	private float m_startRealTime;
	private float m_startTime;

	public T State
	{
		get { return m_state; }
	}

	public float StateRealTime
	{
		get { return Time.realtimeSinceStartup - m_startRealTime; }
	}

	public float StateTime
	{
		get { return Time.time - m_startTime; }
	}

	/// <summary>
	/// Setting the current state again does nothing unless forceStateChange is set, in which case
	/// the state is exited and entered again and its times restart.
	/// </summary>
	public void SetState(T state, bool forceStateChange = false)
	{
		if (!forceStateChange && EqualityComparer<T>.Default.Equals(state, m_state))
		{
			return;
		}

		T previousState = m_state;

		if (StateExited != null)
		{
			StateExited(previousState, state);
		}

		m_state = state;
		ResetStartTime();

		if (StateEntered != null)
		{
			StateEntered(state);
		}
	}

	public void UpdateState()
	{
		if (StateUpdated != null)
		{
			StateUpdated(m_state, StateRealTime, StateTime);
		}
	}

	public void ResetStartTime()
	{
		m_startRealTime = Time.realtimeSinceStartup;
		m_startTime = Time.time;
	}
}

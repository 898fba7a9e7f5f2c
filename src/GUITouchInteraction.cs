using System;
using UnityEngine;

/// <summary>
/// Turns presses and drags on this object into values a screen reads: a horizontal and a
/// vertical drag and a zoom. Each value keeps its speed, stays within its limit and, when
/// released, eases back to its default if returnToDefault is set.
/// </summary>
public class GUITouchInteraction : MonoBehaviour
{
	[Serializable]
	public class Limit
	{
		public float min;
		public float max;

		public Limit(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[Serializable]
	public class Value
	{
		public float defaultValue;
		public bool returnToDefault = true;
		public float returnRate = 10f;
		public Limit limit;

		float m_value;
		float m_speed;

		public Value(float defaultValue, float min, float max)
		{
			this.defaultValue = defaultValue;
			limit = new Limit(min, max);
			m_value = defaultValue;
		}

		public float Speed
		{
			get { return m_speed; }
		}

		public float ToFloat()
		{
			return m_value;
		}

		public void Reset(float value)
		{
			m_value = Mathf.Clamp(value, limit.min, limit.max);
			m_speed = 0f;
		}

		public void Move(float delta, float deltaTime)
		{
			float previous = m_value;
			m_value = Mathf.Clamp(m_value + delta, limit.min, limit.max);
			m_speed = deltaTime > 0f ? (m_value - previous) / deltaTime : 0f;
		}

		public void Release(float deltaTime)
		{
			if (returnToDefault)
			{
				m_value = Mathf.Lerp(m_value, defaultValue, Mathf.Clamp01(returnRate * deltaTime));
			}
			m_speed = Mathf.Lerp(m_speed, 0f, Mathf.Clamp01(returnRate * deltaTime));
		}

		public static implicit operator float(Value value)
		{
			return value.m_value;
		}
	}

	public Value DragX = new Value(0f, -1000f, 1000f);
	public Value DragY = new Value(0f, -500f, 500f);
	public Value zoom = new Value(1f, 0.5f, 3f);

	bool m_isPressed;

	public bool IsPressed
	{
		get { return m_isPressed; }
		set { m_isPressed = value; }
	}

	public void Reset()
	{
		DragX.Reset(DragX.defaultValue);
		DragY.Reset(DragY.defaultValue);
		zoom.Reset(zoom.defaultValue);
	}

	void OnPress(bool isPressed)
	{
		m_isPressed = isPressed;
	}

	void OnDrag(Vector2 delta)
	{
		DragX.Move(delta.x, Time.unscaledDeltaTime);
		DragY.Move(delta.y, Time.unscaledDeltaTime);
	}

	void Update()
	{
		if (!m_isPressed)
		{
			DragX.Release(Time.unscaledDeltaTime);
			DragY.Release(Time.unscaledDeltaTime);
			zoom.Release(Time.unscaledDeltaTime);
		}
	}
}

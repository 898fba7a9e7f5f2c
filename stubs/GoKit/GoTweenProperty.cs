// Stand-in for GoKit's tween properties: what one tween changes on its target (transform values, or a float/int/colour member by name).
using System;
using System.Reflection;
using UnityEngine;

internal abstract class GoTweenProperty
{
	protected readonly bool m_isRelative;

	protected GoTweenProperty(bool isRelative)
	{
		m_isRelative = isRelative;
	}

	/// <summary>
	/// Reads the start value from the target when the tween starts running.
	/// </summary>
	public abstract void Prepare(object target);

	/// <summary>
	/// Sets the target to start + change * factor (factor may leave 0..1 for overshooting eases).
	/// </summary>
	public abstract void Apply(object target, float factor);

	protected static Transform TransformOf(object target)
	{
		Transform t = target as Transform;
		if (t != null) return t;
		Component component = target as Component;
		if (component != null) return component.transform;
		GameObject go = target as GameObject;
		if (go != null) return go.transform;
		throw new ArgumentException("tween target has no transform: " + target);
	}
}

internal enum GoTransformValue
{
	Position,
	LocalPosition,
	LocalScale,
	LocalEulerAngles,
}

internal class GoTransformProperty : GoTweenProperty
{
	readonly GoTransformValue m_value;
	readonly Vector3 m_end;
	Vector3 m_start;
	Vector3 m_change;

	public GoTransformProperty(GoTransformValue value, Vector3 end, bool isRelative) : base(isRelative)
	{
		m_value = value;
		m_end = end;
	}

	public override void Prepare(object target)
	{
		Transform t = TransformOf(target);
		switch (m_value)
		{
			case GoTransformValue.Position: m_start = t.position; break;
			case GoTransformValue.LocalPosition: m_start = t.localPosition; break;
			case GoTransformValue.LocalScale: m_start = t.localScale; break;
			default: m_start = t.localEulerAngles; break;
		}
		m_change = m_isRelative ? m_end : m_end - m_start;
	}

	public override void Apply(object target, float factor)
	{
		Transform t = TransformOf(target);
		Vector3 v = m_start + m_change * factor;
		switch (m_value)
		{
			case GoTransformValue.Position: t.position = v; break;
			case GoTransformValue.LocalPosition: t.localPosition = v; break;
			case GoTransformValue.LocalScale: t.localScale = v; break;
			default: t.localRotation = Quaternion.Euler(v); break;
		}
	}
}

/// <summary>
/// A public float, int or Color field or property of the target, found by name.
/// </summary>
internal class GoMemberProperty<T> : GoTweenProperty
{
	readonly string m_name;
	readonly T m_end;
	T m_start;
	PropertyInfo m_property;
	FieldInfo m_field;

	public GoMemberProperty(string name, T end, bool isRelative) : base(isRelative)
	{
		m_name = name;
		m_end = end;
	}

	public override void Prepare(object target)
	{
		for (Type type = target.GetType(); type != null && m_property == null && m_field == null; type = type.BaseType)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			PropertyInfo property = type.GetProperty(m_name, flags);
			if (property != null && property.PropertyType == typeof(T) && property.CanRead && property.CanWrite)
			{
				m_property = property;
				break;
			}
			FieldInfo field = type.GetField(m_name, flags);
			if (field != null && field.FieldType == typeof(T))
			{
				m_field = field;
			}
		}
		if (m_property == null && m_field == null)
		{
			throw new ArgumentException("tween target " + target.GetType().Name + " has no " + typeof(T).Name + " member " + m_name);
		}
		m_start = m_property != null ? (T)m_property.GetValue(target) : (T)m_field.GetValue(target);
	}

	public override void Apply(object target, float factor)
	{
		object value;
		if (typeof(T) == typeof(float))
		{
			float start = (float)(object)m_start;
			float end = (float)(object)m_end;
			float change = m_isRelative ? end : end - start;
			value = start + change * factor;
		}
		else if (typeof(T) == typeof(int))
		{
			int start = (int)(object)m_start;
			int end = (int)(object)m_end;
			int change = m_isRelative ? end : end - start;
			value = (int)Math.Round(start + change * factor);
		}
		else
		{
			Color start = (Color)(object)m_start;
			Color end = (Color)(object)m_end;
			Color change = m_isRelative ? end : end - start;
			value = new Color(start.r + change.r * factor, start.g + change.g * factor, start.b + change.b * factor, start.a + change.a * factor);
		}
		if (m_property != null)
		{
			m_property.SetValue(target, value);
		}
		else
		{
			m_field.SetValue(target, value);
		}
	}
}

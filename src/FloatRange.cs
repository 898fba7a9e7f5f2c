using System;
using UnityEngine;

/// <summary>
/// A range between min and max, which may be given in either order.
/// </summary>
[Serializable]
public class FloatRange
{
	public float min;
	public float max;

	public FloatRange()
	{
	}

	public FloatRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// The value at ratio between min (0) and max (1), clamped to the range.
	/// </summary>
	public float GetValue(float ratio)
	{
		return Mathf.Lerp(min, max, ratio);
	}

	/// <summary>
	/// Where value lies between min (0) and max (1), clamped to 0..1.
	/// </summary>
	public float GetNormalisedValue(float value)
	{
		if (max == min)
		{
			return 0f;
		}
		return Mathf.Clamp((value - min) / (max - min), 0f, 1f);
	}

	public float GetRandomValue()
	{
		return UnityEngine.Random.Range(min, max);
	}
}

using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// How far along the ease curve the time is, from 0 at the start to 1 at duration and after.
	/// </summary>
	public static float GetEaseRatio(GoEaseType easeType, float time, float duration)
	{
		if (duration <= 0f || time >= duration)
		{
			return 1f;
		}
		if (time <= 0f)
		{
			return 0f;
		}
		return GoTweenUtils.easeFunctionForType(easeType)(time, 0f, 1f, duration);
	}

	public static float Ease(float from, float to, GoEaseType easeType, float time, float duration)
	{
		return from + (to - from) * GetEaseRatio(easeType, time, duration);
	}

	public static Vector3 Ease(Vector3 from, Vector3 to, GoEaseType easeType, float time, float duration)
	{
		return from + (to - from) * GetEaseRatio(easeType, time, duration);
	}
}

// Stand-in for GoKit's GoTweenUtils: the easing functions, as f(time, start, change, duration).
using System;

public static class GoTweenUtils
{
	public delegate float EaseFunc(float t, float b, float c, float d);

	const float PI = (float)Math.PI;
	const float HalfPI = PI * 0.5f;
	const float BackOvershoot = 1.70158f;

	public static EaseFunc easeFunctionForType(GoEaseType easeType)
	{
		switch (easeType)
		{
			case GoEaseType.SineIn: return SineIn;
			case GoEaseType.SineOut: return SineOut;
			case GoEaseType.SineInOut: return SineInOut;
			case GoEaseType.QuadIn: return (t, b, c, d) => PowerIn(t, b, c, d, 2);
			case GoEaseType.QuadOut: return (t, b, c, d) => PowerOut(t, b, c, d, 2);
			case GoEaseType.QuadInOut: return (t, b, c, d) => PowerInOut(t, b, c, d, 2);
			case GoEaseType.CubicIn: return (t, b, c, d) => PowerIn(t, b, c, d, 3);
			case GoEaseType.CubicOut: return (t, b, c, d) => PowerOut(t, b, c, d, 3);
			case GoEaseType.CubicInOut: return (t, b, c, d) => PowerInOut(t, b, c, d, 3);
			case GoEaseType.QuartIn: return (t, b, c, d) => PowerIn(t, b, c, d, 4);
			case GoEaseType.QuartOut: return (t, b, c, d) => PowerOut(t, b, c, d, 4);
			case GoEaseType.QuartInOut: return (t, b, c, d) => PowerInOut(t, b, c, d, 4);
			case GoEaseType.QuintIn: return (t, b, c, d) => PowerIn(t, b, c, d, 5);
			case GoEaseType.QuintOut: return (t, b, c, d) => PowerOut(t, b, c, d, 5);
			case GoEaseType.QuintInOut: return (t, b, c, d) => PowerInOut(t, b, c, d, 5);
			case GoEaseType.ExpoIn: return ExpoIn;
			case GoEaseType.ExpoOut: return ExpoOut;
			case GoEaseType.ExpoInOut: return ExpoInOut;
			case GoEaseType.CircIn: return CircIn;
			case GoEaseType.CircOut: return CircOut;
			case GoEaseType.CircInOut: return CircInOut;
			case GoEaseType.ElasticIn: return ElasticIn;
			case GoEaseType.ElasticOut: return ElasticOut;
			case GoEaseType.ElasticInOut: return ElasticInOut;
			case GoEaseType.Punch: return Punch;
			case GoEaseType.ElasticPunch: return ElasticPunch;
			case GoEaseType.BackIn: return BackIn;
			case GoEaseType.BackOut: return BackOut;
			case GoEaseType.BackInOut: return BackInOut;
			case GoEaseType.BounceIn: return BounceIn;
			case GoEaseType.BounceOut: return BounceOut;
			case GoEaseType.BounceInOut: return BounceInOut;
			default: return Linear;
		}
	}

	static float Sin(float x) { return (float)Math.Sin(x); }
	static float Cos(float x) { return (float)Math.Cos(x); }
	static float Pow(float x, float y) { return (float)Math.Pow(x, y); }
	static float Sqrt(float x) { return (float)Math.Sqrt(Math.Max(x, 0f)); }

	static float Linear(float t, float b, float c, float d) { return c * t / d + b; }

	static float SineIn(float t, float b, float c, float d) { return -c * Cos(t / d * HalfPI) + c + b; }
	static float SineOut(float t, float b, float c, float d) { return c * Sin(t / d * HalfPI) + b; }
	static float SineInOut(float t, float b, float c, float d) { return -c * 0.5f * (Cos(PI * t / d) - 1f) + b; }

	static float PowerIn(float t, float b, float c, float d, int power)
	{
		return c * Pow(t / d, power) + b;
	}

	static float PowerOut(float t, float b, float c, float d, int power)
	{
		float p = 1f - t / d;
		return c * (1f - Pow(p, power)) + b;
	}

	static float PowerInOut(float t, float b, float c, float d, int power)
	{
		float p = t / d * 2f;
		if (p < 1f) return c * 0.5f * Pow(p, power) + b;
		return c * (1f - 0.5f * Pow(2f - p, power)) + b;
	}

	static float ExpoIn(float t, float b, float c, float d)
	{
		return t <= 0f ? b : c * Pow(2f, 10f * (t / d - 1f)) + b;
	}

	static float ExpoOut(float t, float b, float c, float d)
	{
		return t >= d ? b + c : c * (1f - Pow(2f, -10f * t / d)) + b;
	}

	static float ExpoInOut(float t, float b, float c, float d)
	{
		if (t <= 0f) return b;
		if (t >= d) return b + c;
		float p = t / d * 2f;
		if (p < 1f) return c * 0.5f * Pow(2f, 10f * (p - 1f)) + b;
		return c * 0.5f * (2f - Pow(2f, -10f * (p - 1f))) + b;
	}

	static float CircIn(float t, float b, float c, float d)
	{
		float p = t / d;
		return -c * (Sqrt(1f - p * p) - 1f) + b;
	}

	static float CircOut(float t, float b, float c, float d)
	{
		float p = t / d - 1f;
		return c * Sqrt(1f - p * p) + b;
	}

	static float CircInOut(float t, float b, float c, float d)
	{
		float p = t / d * 2f;
		if (p < 1f) return -c * 0.5f * (Sqrt(1f - p * p) - 1f) + b;
		p -= 2f;
		return c * 0.5f * (Sqrt(1f - p * p) + 1f) + b;
	}

	static float ElasticIn(float t, float b, float c, float d)
	{
		if (t <= 0f) return b;
		float p = t / d;
		if (p >= 1f) return b + c;
		float period = 0.3f;
		float shift = period / 4f;
		p -= 1f;
		return -(c * Pow(2f, 10f * p) * Sin((p - shift) * 2f * PI / period)) + b;
	}

	static float ElasticOut(float t, float b, float c, float d)
	{
		if (t <= 0f) return b;
		float p = t / d;
		if (p >= 1f) return b + c;
		float period = 0.3f;
		float shift = period / 4f;
		return c * Pow(2f, -10f * p) * Sin((p - shift) * 2f * PI / period) + c + b;
	}

	static float ElasticInOut(float t, float b, float c, float d)
	{
		if (t <= 0f) return b;
		float p = t / d * 2f;
		if (p >= 2f) return b + c;
		float period = 0.45f;
		float shift = period / 4f;
		p -= 1f;
		if (p < 0f) return -0.5f * (c * Pow(2f, 10f * p) * Sin((p - shift) * 2f * PI / period)) + b;
		return c * Pow(2f, -10f * p) * Sin((p - shift) * 2f * PI / period) * 0.5f + c + b;
	}

	/// <summary>
	/// A quick push towards b + c that shakes back to b: the value starts and ends at b.
	/// </summary>
	static float Punch(float t, float b, float c, float d)
	{
		float p = t / d;
		if (p <= 0f || p >= 1f) return b;
		return c * Pow(2f, -10f * p) * Sin(p * 2f * PI / 0.3f) + b;
	}

	/// <summary>
	/// A springier punch: swings past b + c several times, fading out linearly back to b.
	/// </summary>
	static float ElasticPunch(float t, float b, float c, float d)
	{
		float p = t / d;
		if (p <= 0f || p >= 1f) return b;
		return c * (1f - p) * Sin(p * 6f * PI) + b;
	}

	static float BackIn(float t, float b, float c, float d)
	{
		float p = t / d;
		return c * p * p * ((BackOvershoot + 1f) * p - BackOvershoot) + b;
	}

	static float BackOut(float t, float b, float c, float d)
	{
		float p = t / d - 1f;
		return c * (p * p * ((BackOvershoot + 1f) * p + BackOvershoot) + 1f) + b;
	}

	static float BackInOut(float t, float b, float c, float d)
	{
		float s = BackOvershoot * 1.525f;
		float p = t / d * 2f;
		if (p < 1f) return c * 0.5f * (p * p * ((s + 1f) * p - s)) + b;
		p -= 2f;
		return c * 0.5f * (p * p * ((s + 1f) * p + s) + 2f) + b;
	}

	static float BounceOut(float t, float b, float c, float d)
	{
		float p = t / d;
		if (p < 1f / 2.75f) return c * (7.5625f * p * p) + b;
		if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return c * (7.5625f * p * p + 0.75f) + b; }
		if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return c * (7.5625f * p * p + 0.9375f) + b; }
		p -= 2.625f / 2.75f;
		return c * (7.5625f * p * p + 0.984375f) + b;
	}

	static float BounceIn(float t, float b, float c, float d)
	{
		return c - BounceOut(d - t, 0f, c, d) + b;
	}

	static float BounceInOut(float t, float b, float c, float d)
	{
		if (t < d * 0.5f) return BounceIn(t * 2f, 0f, c, d) * 0.5f + b;
		return BounceOut(t * 2f - d, 0f, c, d) * 0.5f + c * 0.5f + b;
	}
}

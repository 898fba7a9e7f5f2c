// Stand-in for GoKit's GoTweenConfig: the fluent description of a tween (what it changes, ease, delay, iterations, completion handler).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
	internal List<GoTweenProperty> tweenProperties = new List<GoTweenProperty>();
	internal float delay;
	internal int iterations = 1;
	internal GoLoopType loopType = GoLoopType.RestartFromBeginning;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal GoUpdateType updateType = Go.defaultUpdateType;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoTransformProperty(GoTransformValue.Position, endValue, isRelative));
		return this;
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoTransformProperty(GoTransformValue.LocalPosition, endValue, isRelative));
		return this;
	}

	public GoTweenConfig scale(float endValue, bool isRelative = false)
	{
		return scale(new Vector3(endValue, endValue, endValue), isRelative);
	}

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoTransformProperty(GoTransformValue.LocalScale, endValue, isRelative));
		return this;
	}

	/// <summary>
	/// Turns the local rotation to the given Euler angles.
	/// </summary>
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoTransformProperty(GoTransformValue.LocalEulerAngles, endValue, isRelative));
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoMemberProperty<float>(propertyName, endValue, isRelative));
		return this;
	}

	public GoTweenConfig intProp(string propertyName, int endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoMemberProperty<int>(propertyName, endValue, isRelative));
		return this;
	}

	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
	{
		tweenProperties.Add(new GoMemberProperty<Color>(propertyName, endValue, isRelative));
		return this;
	}

	public GoTweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	/// <summary>
	/// Runs the tween that many times (-1 for ever), each repeat as loopType says.
	/// </summary>
	public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
		return this;
	}
}

// Stand-in for GoKit's GoTween: changes its target's properties over a duration along an ease curve.
using System;
using System.Collections.Generic;

public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	public GoEaseType easeType { get; private set; }

	readonly List<GoTweenProperty> m_properties;
	readonly GoTweenUtils.EaseFunc m_easeFunc;
	bool m_prepared;

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration;
		delay = config.delay;
		iterations = config.iterations;
		loopType = config.loopType;
		updateType = config.updateType;
		easeType = config.easeType;
		m_easeFunc = GoTweenUtils.easeFunctionForType(config.easeType);
		m_properties = new List<GoTweenProperty>(config.tweenProperties);
		m_onComplete = onComplete ?? config.onCompleteHandler;
	}

	public override bool isTargeting(object target)
	{
		return ReferenceEquals(this.target, target);
	}

	/// <summary>
	/// After the delay the start values are read; each iteration then eases from start to end
	/// (a ping-pong loop runs every second iteration backwards). When the last iteration ends the
	/// end state is applied and the completion handler runs.
	/// </summary>
	public override bool update(float deltaTime)
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed) return true;
		if (state == GoTweenState.Paused) return false;

		totalElapsedTime += deltaTime;
		if (totalElapsedTime < delay) return false;

		if (!m_prepared)
		{
			m_prepared = true;
			foreach (GoTweenProperty property in m_properties)
			{
				property.Prepare(target);
			}
		}

		float elapsed = totalElapsedTime - delay;
		bool done = iterations >= 0 && (duration <= 0f || elapsed >= duration * iterations);
		int iteration;
		float iterationTime;
		if (done)
		{
			iteration = Math.Max(iterations - 1, 0);
			iterationTime = duration;
			completedIterations = Math.Max(iterations, 1);
		}
		else
		{
			iteration = (int)(elapsed / duration);
			iterationTime = elapsed - iteration * duration;
			completedIterations = iteration;
		}

		if (loopType == GoLoopType.PingPong && iteration % 2 == 1)
		{
			iterationTime = duration - iterationTime;
		}

		float factor = duration > 0f ? m_easeFunc(iterationTime, 0f, 1f, duration) : 1f;
		foreach (GoTweenProperty property in m_properties)
		{
			property.Apply(target, factor);
		}

		if (done)
		{
			finish();
			return true;
		}
		return false;
	}
}

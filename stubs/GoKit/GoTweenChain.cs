// Stand-in for GoKit's GoTweenChain: runs its tweens one after another.
public class GoTweenChain : AbstractGoTweenCollection
{
	int m_current;

	public GoTweenChain()
	{
		state = GoTweenState.Paused;
	}

	public GoTweenChain append(AbstractGoTween tween)
	{
		m_tweens.Add(tween);
		duration += tween.delay + tween.duration * System.Math.Max(tween.iterations, 1);
		return this;
	}

	/// <summary>
	/// Drives the current tween; when it finishes the next one starts from where it left off.
	/// After the last one the chain completes.
	/// </summary>
	public override bool update(float deltaTime)
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed) return true;
		if (state == GoTweenState.Paused) return false;

		totalElapsedTime += deltaTime;
		while (m_current < m_tweens.Count)
		{
			if (!m_tweens[m_current].update(deltaTime)) break;
			m_current++;
			deltaTime = 0f;
		}

		if (m_current >= m_tweens.Count)
		{
			completedIterations = 1;
			finish();
			return true;
		}
		return false;
	}
}

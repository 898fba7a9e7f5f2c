// Stand-in for GoKit's AbstractGoTween: the shared state of tweens and tween collections (timing, iterations, completion).
using System;
using System.Collections;

public abstract class AbstractGoTween
{
	public GoTweenState state { get; protected set; }
	public float duration { get; protected set; }
	public float delay { get; protected set; }
	public int iterations { get; protected set; }
	public GoLoopType loopType { get; protected set; }
	public GoUpdateType updateType { get; protected set; }
	public float timeScale = 1f;
	public bool autoRemoveOnComplete = true;
	public float totalElapsedTime { get; protected set; }
	public int completedIterations { get; protected set; }

	protected Action<AbstractGoTween> m_onComplete;

	protected AbstractGoTween()
	{
		iterations = 1;
		state = GoTweenState.Running;
		updateType = Go.defaultUpdateType;
	}

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		m_onComplete = onComplete;
	}

	/// <summary>
	/// Advances the tween by deltaTime; returns true once it is complete.
	/// </summary>
	public abstract bool update(float deltaTime);

	/// <summary>
	/// Whether the tween (or a tween inside the collection) animates target.
	/// </summary>
	public abstract bool isTargeting(object target);

	public void play()
	{
		if (state == GoTweenState.Paused) state = GoTweenState.Running;
		Go.addTween(this);
	}

	internal void markDestroyed()
	{
		state = GoTweenState.Destroyed;
	}

	protected void finish()
	{
		state = GoTweenState.Complete;
		if (m_onComplete != null)
		{
			m_onComplete(this);
		}
	}

	/// <summary>
	/// For a coroutine: yields each frame until the tween has completed or was removed.
	/// </summary>
	public IEnumerator waitForCompletion()
	{
		while (state != GoTweenState.Complete && state != GoTweenState.Destroyed)
		{
			yield return null;
		}
	}
}

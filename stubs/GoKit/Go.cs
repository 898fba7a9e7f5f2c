// Stand-in for GoKit's Go: the tween manager; a hidden object whose frame steps advance every running tween.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
	public static GoUpdateType defaultUpdateType = GoUpdateType.Update;

	static Go s_instance;

	readonly List<AbstractGoTween> m_tweens = new List<AbstractGoTween>();

	/// <summary>
	/// The manager object, made on first use (and again after the old one was destroyed).
	/// </summary>
	static Go instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("GoKit");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<Go>();
			}
			return s_instance;
		}
	}

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		List<AbstractGoTween> tweens = instance.m_tweens;
		if (!tweens.Contains(tween))
		{
			tweens.Add(tween);
		}
	}

	/// <summary>
	/// Takes the tween off the manager; it stops where it is.
	/// </summary>
	public static bool removeTween(AbstractGoTween tween)
	{
		if (tween == null) return false;
		bool removed = s_instance != null && s_instance.m_tweens.Remove(tween);
		tween.markDestroyed();
		return removed;
	}

	/// <summary>
	/// Stops and removes every tween that animates target (collections that hold one included).
	/// </summary>
	public static void killAllTweensWithTarget(object target)
	{
		if (s_instance == null) return;
		foreach (AbstractGoTween tween in s_instance.m_tweens.ToArray())
		{
			if (tween.isTargeting(target))
			{
				removeTween(tween);
			}
		}
	}

	void Update()
	{
		Advance(GoUpdateType.Update, Time.deltaTime);
		Advance(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
	}

	void LateUpdate()
	{
		Advance(GoUpdateType.LateUpdate, Time.deltaTime);
	}

	void FixedUpdate()
	{
		Advance(GoUpdateType.FixedUpdate, Time.fixedDeltaTime);
	}

	/// <summary>
	/// Advances the running tweens of one update type. A tween whose engine-object target was
	/// destroyed is dropped; a finished tween leaves the manager when autoRemoveOnComplete is set.
	/// </summary>
	void Advance(GoUpdateType updateType, float deltaTime)
	{
		foreach (AbstractGoTween tween in m_tweens.ToArray())
		{
			if (tween.updateType != updateType || !m_tweens.Contains(tween)) continue;
			if (tween.state == GoTweenState.Destroyed)
			{
				m_tweens.Remove(tween);
				continue;
			}
			GoTween single = tween as GoTween;
			if (single != null && single.target is Object && (Object)single.target == null)
			{
				removeTween(tween);
				continue;
			}
			if (tween.update(deltaTime * tween.timeScale) && tween.autoRemoveOnComplete)
			{
				m_tweens.Remove(tween);
			}
		}
	}
}

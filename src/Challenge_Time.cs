/*
 * Adds up seconds that subclasses feed through Increment while the mission runs, and completes
 * when the longest stretch reaches timeRequirement. ResetTime breaks the stretch but keeps the
 * best. The best is combined with the saved value and stored as floored whole seconds.
 */
using UnityEngine;

/// <summary>
/// Base for challenges completed by keeping something up for timeRequirement seconds in one go;
/// ResetTime starts the stretch again. The best whole seconds reached are saved.
/// </summary>
public abstract class Challenge_Time : Challenge
{
	public float timeRequirement = 10.0f;

	float m_time;
	float m_bestTime;

	float SavedTime
	{
		// The saved value is an integer, so this reads whole seconds.
		get { return SaveGameManager.GetChallengeValue(name); }
	}

	public override string Description
	{
		get { return GUIUtils.GetTermTranslation(description, new object[] { timeRequirement }); }
	}

	public override bool IsComplete
	{
		get { return Mathf.Max(m_bestTime, SavedTime) >= timeRequirement; }
	}

	public override float CompletionRatio
	{
		get { return timeRequirement > 0.0f ? Mathf.Clamp01(m_time / timeRequirement) : 1.0f; }
	}

	public override float BestCompletionRatio
	{
		get { return timeRequirement > 0.0f ? Mathf.Clamp01(Mathf.Max(m_bestTime, SavedTime) / timeRequirement) : 1.0f; }
	}

	protected void Increment(float deltaTime)
	{
		// Time passed while disabled, complete or without a running mission is dropped.
		if (!enabled || IsComplete || !Mission.Instance || !Mission.Instance.IsRunning)
			return;

		m_time += deltaTime;

		if (m_time > m_bestTime)
			m_bestTime = m_time;

		if (m_bestTime >= timeRequirement)
			Complete();
	}

	protected void ResetTime()
	{
		m_time = 0.0f;
	}

	protected override void OnLoad()
	{
		m_bestTime = SavedTime;
		m_time = 0.0f;
	}

	protected override void OnSave()
	{
		// Example: a best of 9.8 seconds is saved as 9.
		SaveGameManager.CurrentSaveGame.SetChallengeValue(name, Mathf.FloorToInt(Mathf.Max(m_bestTime, SavedTime)));
	}

	protected override void OnComplete()
	{
		// Raising the best to the requirement keeps IsComplete true after completion.
		m_bestTime = Mathf.Max(m_bestTime, timeRequirement);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Each enable starts a fresh stretch; the best is kept.
		m_time = 0.0f;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void Update()
	{
		base.Update();
	}
}

/*
 * Measures metres covered since a start mark, taken from Mission.Instance.CurrentDistance on
 * enable or when a subclass calls ClearDistance, and completes once the best stretch reaches
 * distanceRequirement. The best stretch is held in m_bestDistance and combined with the saved
 * challenge value. That way earlier sessions count toward IsComplete and BestCompletionRatio,
 * while CompletionRatio shows only the current stretch.
 */
using UnityEngine;

/// <summary>
/// Base for challenges completed by covering distanceRequirement metres of a run without something
/// happening; ClearDistance starts counting again from the current distance.
/// </summary>
public abstract class Challenge_Distance : Challenge
{
	public int distanceRequirement = 500;

	/// <summary>
	/// Mission distance at the last reset, or zero when there is no mission.
	/// </summary>
	int m_startDistance;
	int m_distance;
	int m_bestDistance;

	int SavedDistance
	{
		get { return SaveGameManager.GetChallengeValue(name); }
	}

	public override string Description
	{
		get { return GUIUtils.GetTermTranslation(description, new object[] { distanceRequirement }); }
	}

	public override bool IsComplete
	{
		get { return Mathf.Max(m_bestDistance, SavedDistance) >= distanceRequirement; }
	}

	public override float CompletionRatio
	{
		// Example: 250 of 500 metres gives 0.5; a requirement of zero or less counts as done
		// instead of dividing by it.
		get { return distanceRequirement > 0 ? Mathf.Clamp01((float)m_distance / distanceRequirement) : 1.0f; }
	}

	public override float BestCompletionRatio
	{
		get { return distanceRequirement > 0 ? Mathf.Clamp01((float)Mathf.Max(m_bestDistance, SavedDistance) / distanceRequirement) : 1.0f; }
	}

	protected void ClearDistance()
	{
		m_startDistance = Mission.Instance ? Mission.Instance.CurrentDistance : 0;
		m_distance = 0;
	}

	protected override void OnLoad()
	{
		m_bestDistance = SavedDistance;
	}

	protected override void OnSave()
	{
		// Taking the larger value means a shorter best never overwrites a longer saved one.
		SaveGameManager.CurrentSaveGame.SetChallengeValue(name, Mathf.Max(m_bestDistance, SavedDistance));
	}

	protected override void OnComplete()
	{
		// Raising the best to at least the requirement keeps IsComplete true and makes OnSave
		// store a completing value.
		m_bestDistance = Mathf.Max(m_bestDistance, distanceRequirement);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		ClearDistance();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void Update()
	{
		base.Update();

		// Distance covered while complete or with no running mission is not counted.
		if (IsComplete || !Mission.Instance || !Mission.Instance.IsRunning)
			return;

		// Example: start mark 120 and current 470 give 350 metres.
		m_distance = Mission.Instance.CurrentDistance - m_startDistance;

		if (m_distance > m_bestDistance)
			m_bestDistance = m_distance;

		if (m_bestDistance >= distanceRequirement)
			Complete();
	}
}

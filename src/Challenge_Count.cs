/*
 * Tracks two counts: the current chain, which ResetCount clears, and the best chain, which never
 * drops. Completion depends on the best count or the saved value, whichever is higher. OnLoad
 * seeds both counts from the save, so it should run before counting starts.
 */
using UnityEngine;

/// <summary>
/// Base for challenges completed by counting events. With persistentMode Save the best count is
/// kept in the save game's challenge value, so progress carries over between runs; DoNotSave
/// challenges start from zero every run. ResetCount restarts the current chain only.
/// </summary>
public abstract class Challenge_Count : Challenge
{
	[System.Serializable]
	public class CountRequirements
	{
		public int count = 1;
		public PersistentMode persistentMode = PersistentMode.Save;
	}

	public CountRequirements countRequirements = new CountRequirements();

	int m_count;
	int m_bestCount;

	public int Count
	{
		get { return m_count; }
	}

	public override string Description
	{
		get { return GUIUtils.GetTermTranslation(description, new object[] { countRequirements.count }); }
	}

	int SavedCount
	{
		get { return countRequirements.persistentMode == PersistentMode.Save ? SaveGameManager.GetChallengeValue(name) : 0; }
	}

	public override bool IsComplete
	{
		// A saved record alone completes the challenge, even before OnLoad.
		get { return Mathf.Max(m_bestCount, SavedCount) >= countRequirements.count; }
	}

	public override float CompletionRatio
	{
		// Follows only the current chain: with count 10 and 4 events, 0.4. A count of 0 or less
		// gives 1.
		get { return countRequirements.count > 0 ? Mathf.Clamp01((float)m_count / countRequirements.count) : 1.0f; }
	}

	public override float BestCompletionRatio
	{
		get { return countRequirements.count > 0 ? Mathf.Clamp01((float)Mathf.Max(m_bestCount, SavedCount) / countRequirements.count) : 1.0f; }
	}

	protected void IncrementCount(int amount)
	{
		if (!enabled || amount <= 0 || IsComplete)
			return;

		m_count += amount;

		if (m_count > m_bestCount)
			m_bestCount = m_count;

		if (OnChallengeIncrement != null)
			OnChallengeIncrement(this);

		// Checks the best count, so a ResetCount mid-run never undoes earlier progress.
		if (m_bestCount >= countRequirements.count)
			Complete();
	}

	protected void ResetCount()
	{
		m_count = 0;
	}

	protected override void OnLoad()
	{
		m_bestCount = SavedCount;
		m_count = m_bestCount;
	}

	protected override void OnSave()
	{
		if (countRequirements.persistentMode == PersistentMode.Save)
			SaveGameManager.CurrentSaveGame.SetChallengeValue(name, Mathf.Max(m_bestCount, SavedCount));
	}

	protected override void OnComplete()
	{
		// Raises the best count to the goal, so the ratios reach 1 even when Complete comes from
		// outside, such as DebugCompleteAll.
		m_bestCount = Mathf.Max(m_bestCount, countRequirements.count);
		m_count = m_bestCount;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}
}

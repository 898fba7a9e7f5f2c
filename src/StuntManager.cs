using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the run's stunt score and combo. Each stunt adds its points times the current combo, and
/// the combo then grows by one up to MaxCombo; a crash breaks it back to one. MaxCombo starts at
/// baseMaxCombo and is raised by rewards (saved) up to uncappedMaxCombo.
/// </summary>
public class StuntManager : Singleton<StuntManager>
{
	const string MaxComboIncreaseKey = "max_combo_increase";

	public int baseMaxCombo = 5;
	public int uncappedMaxCombo = 10;

	/// <summary>
	/// Dispatched for every stunt scored: points added (combo applied), description, combo used.
	/// </summary>
	public System.Action<int, string, int> StuntScored;
	public System.Action ComboBroken;

	int m_score;
	int m_combo = 1;
	List<Stunt> m_stunts = new List<Stunt>();

	public int Score
	{
		get { return m_score; }
	}

	public int Combo
	{
		get { return m_combo; }
	}

	public int MaxCombo
	{
		get { return Mathf.Clamp(baseMaxCombo + SaveGameManager.GetProperty(MaxComboIncreaseKey), 1, Mathf.Max(1, uncappedMaxCombo)); }
	}

	/// <summary>
	/// How far MaxCombo has been raised from its base towards its cap, 0 to 1.
	/// </summary>
	public float MaxComboFillRatio
	{
		get
		{
			if (uncappedMaxCombo <= baseMaxCombo)
				return 1.0f;

			return Mathf.Clamp01((float)(MaxCombo - baseMaxCombo) / (uncappedMaxCombo - baseMaxCombo));
		}
	}

	public void IncreaseMaxCombo(int amount)
	{
		int increase = Mathf.Min(SaveGameManager.GetProperty(MaxComboIncreaseKey) + amount, uncappedMaxCombo - baseMaxCombo);
		SaveGameManager.SetProperty(MaxComboIncreaseKey, Mathf.Max(0, increase));
	}

	public void AddScore(int points, string description)
	{
		int scored = points * m_combo;
		int combo = m_combo;
		m_score += scored;
		m_combo = Mathf.Min(m_combo + 1, MaxCombo);

		if (StuntScored != null)
			StuntScored(scored, description, combo);
	}

	public void BreakCombo()
	{
		if (m_combo == 1)
			return;

		m_combo = 1;

		if (ComboBroken != null)
			ComboBroken();
	}

	void ResetRun()
	{
		m_score = 0;
		m_combo = 1;

		foreach (Stunt stunt in m_stunts)
			stunt.OnReset();
	}

	void OnMissionStarted(Mission mission)
	{
		ResetRun();
	}

	T AddStunt<T>() where T : Stunt
	{
		GameObject stuntObject = new GameObject(typeof(T).Name);
		stuntObject.transform.parent = transform;
		stuntObject.SetActive(false);
		T stunt = stuntObject.AddComponent<T>();
		stunt.Manager = this;
		m_stunts.Add(stunt);
		return stunt;
	}

	/// <summary>
	/// Uses the stunts placed under this object, or else builds the game's stunts with one default
	/// descriptor each.
	/// </summary>
	void CreateStunts()
	{
		m_stunts.AddRange(GetComponentsInChildren<Stunt>(true));

		if (m_stunts.Count == 0)
		{
			AddStunt<Stunt_Backflip>();
			AddStunt<Stunt_BypassMount>().mountDescriptors = new Stunt_BypassMount.MountDescriptor[] { new Stunt_BypassMount.MountDescriptor() };
			AddStunt<Stunt_InteractionPass>().interactionDescriptors = new Stunt_InteractionPass.InteractionDescriptor[] { new Stunt_InteractionPass.InteractionDescriptor() };
			AddStunt<Stunt_BreakSnowball>().snowballDescriptors = new Stunt_BreakSnowball.SnowballDescriptor[] { new Stunt_BreakSnowball.SnowballDescriptor() };

			Stunt_Follow.LeaderDescriptor leaderDescriptor = new Stunt_Follow.LeaderDescriptor();
			leaderDescriptor.makeupDescriptors = new Stunt_Follow.MakeupDescriptor[0];
			leaderDescriptor.followDescriptors = new Stunt_Follow.FollowDescriptor[] { new Stunt_Follow.FollowDescriptor() };
			AddStunt<Stunt_Follow>().leaderDescriptors = new Stunt_Follow.LeaderDescriptor[] { leaderDescriptor };
		}

		foreach (Stunt stunt in m_stunts)
		{
			stunt.Manager = this;
			stunt.gameObject.SetActive(true);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		CreateStunts();
		Mission.MissionStarted += OnMissionStarted;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Mission.MissionStarted -= OnMissionStarted;
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main game mode: the player races down the slope ahead of the threat. The score is the
/// distance covered plus the stunt points, scaled by the equipment's score ratio; the run ends when
/// the threat catches the player and no revive is taken.
/// </summary>
public class Mission_Escape : Mission
{
	[Header("Escape")]
	public float threatStartDistance = 30.0f;
	public float reviveThreatDistance = 30.0f;

	List<Challenge> m_challengeInstances = new List<Challenge>();
	bool m_isFinishWaiting;

	public override bool ShowDistanceSigns
	{
		get { return true; }
	}

	public override bool ShowBestDistanceSign
	{
		get { return true; }
	}

	public override bool IsMultiplayer
	{
		get { return false; }
	}

	public override bool EnablePowerups
	{
		get { return true; }
	}

	public override bool AllowSecondChanceItem
	{
		get { return true; }
	}

	public override bool AllowItemChallenges
	{
		get { return true; }
	}

	public override int Score
	{
		get
		{
			int stuntScore = StuntManager.Instance ? StuntManager.Instance.Score : 0;
			return Mathf.FloorToInt((Mathf.Max(0, CurrentDistance) + stuntScore) * ratio_Score);
		}
	}

	/// <summary>
	/// The mission's challenges still to do that the player may attempt (those of the challenge table
	/// once their map's unlock level is reached), at most the rank screen's preview count.
	/// </summary>
	public override List<Challenge> GenerateChallengeList()
	{
		List<Challenge> list = new List<Challenge>();

		foreach (Challenge challenge in challenges)
		{
			if (list.Count >= GUIScreen_Rank.PreviewChallengeCount)
				break;

			if (challenge && !challenge.IsComplete && challenge.HasBasicRequirements && (challenge.challengeData == null || challenge.CheckUnlockChallenge()))
				list.Add(challenge);
		}

		return list;
	}

	protected override void OnStartMission()
	{
		DestroyChallengeInstances();

		foreach (Challenge challenge in GenerateChallengeList())
			m_challengeInstances.Add(InstantiateChallenge(challenge, true));

		// The equipped items' challenges count during this mission too.
		if (AllowItemChallenges && ItemManager.Instance)
		{
			foreach (ItemSet itemSet in ItemManager.Instance.itemSets)
			{
				if (!itemSet || !itemSet.EquippedItem)
					continue;

				foreach (Challenge challenge in itemSet.EquippedItem.challenges)
				{
					if (challenge && !challenge.IsComplete && challenge.HasBasicRequirements)
						m_challengeInstances.Add(InstantiateChallenge(challenge, true));
				}
			}
		}

		GUIPiece.Get<GUIPiece_GameChallengeList>().SetChallenges(m_challengeInstances, true);

		// The location's world objects are placed along the route from the start of every run.
		SpawnManager.GetInstance(SpawnLayer.Game);

		if (Location.Instance && Location.Instance.spawnSettings != null && Location.Instance.spawnSettings.initialQueuedSpawns != null)
		{
			foreach (SpawnManager.QueuedSpawn queuedSpawn in Location.Instance.spawnSettings.initialQueuedSpawns)
				SpawnManager.GetInstance(SpawnLayer.Game).QueueSpawn(queuedSpawn.spawnParams, queuedSpawn.flags, queuedSpawn.distance);
		}
	}

	protected override void OnGameLoaded()
	{
		if (!IsRunning)
			return;

		PrepareLocation();
		GUIScreenManager.SetScreen<GUIScreen_Game>();
		InvokeSpawnPlayer();
		SpawnThreat();
	}

	protected override void OnPlayerSpawned()
	{
	}

	protected override void OnUpdateMission()
	{
	}

	protected override void OnPauseMission()
	{
		GUIScreen_GamePause pauseScreen = GUIScreen.Get<GUIScreen_GamePause>();

		if (IsRunning && !pauseScreen.IsOpen)
			GUIScreenManager.PushScreen(pauseScreen);
	}

	protected override void OnResumeMission()
	{
		if (GUIScreen.Get<GUIScreen_GamePause>().IsOpen)
			GUIScreenManager.PopScreen();
	}

	/// <summary>
	/// The dead screen hands over once per death; only the first call while running ends the run,
	/// once the screen manager takes a new screen (it refuses GameOver while a change runs).
	/// </summary>
	protected override void OnPlayerKilled()
	{
		if (IsRunning && !m_isFinishWaiting)
			StartCoroutine(FinishWhenUnblocked());
	}

	IEnumerator FinishWhenUnblocked()
	{
		m_isFinishWaiting = true;
		while (GUIScreenManager.IsBlocked)
			yield return null;
		m_isFinishWaiting = false;
		if (IsRunning)
			Finish();
	}

	protected override void OnStopMission(StopMissionResult result)
	{
		DestroyChallengeInstances();
		base.OnStopMission(result);
	}

	void DestroyChallengeInstances()
	{
		foreach (Challenge challenge in m_challengeInstances)
			DestroyChallenge(challenge);

		m_challengeInstances.Clear();
	}

	/// <summary>
	/// A location without a body for the caught player gets a plain one.
	/// </summary>
	void PrepareLocation()
	{
		if (!Location.Instance || Location.Instance.deadPlayerPrefab)
			return;

		GameObject deadPlayerObject = new GameObject("Player_Dead");
		deadPlayerObject.transform.parent = Location.Instance.transform;
		deadPlayerObject.SetActive(false);
		deadPlayerObject.AddComponent<Actor_Skier>();
		deadPlayerObject.AddComponent<CircleCollider2D>();
		Location.Instance.deadPlayerPrefab = deadPlayerObject.AddComponent<Player_Dead>();
	}

	/// <summary>
	/// Places the location's threat behind the start, or a plain one when it names none.
	/// </summary>
	void SpawnThreat()
	{
		if (Threat.Instance)
			Destroy(Threat.Instance.gameObject);

		float threatX = StartPos.x - threatStartDistance;

		if (Location.Instance && Location.Instance.spawnSettings != null && Location.Instance.spawnSettings.threatPrefab)
		{
			Location.Instance.SpawnThreat(threatX);
			return;
		}

		GameObject threatObject = new GameObject("Threat");
		Vector3 position = new Vector3(threatX, 0.0f, 0.0f);

		if (PhysicsManager.Instance)
			PhysicsManager.Instance.GetGroundHeight(new Vector2(threatX, 0.0f), out position.y);

		threatObject.transform.position = position;

		if (Location.Instance)
			threatObject.transform.parent = Location.Instance.transform;

		threatObject.AddComponent<Threat>();
	}

	/// <summary>
	/// A revive puts the threat back behind the revived player, at its starting pace.
	/// </summary>
	void OnBoosterUsed(Item_Booster booster)
	{
		if (!IsRunning || !secondChanceBoosters.Contains(booster) || !Threat.Instance || !Player.Instance)
			return;

		Vector3 position = Threat.Instance.transform.position;
		position.x = Mathf.Min(position.x, Player.Instance.transform.position.x - reviveThreatDistance);
		Threat.Instance.transform.position = position;
		Threat.Instance.ResetSpeed();
	}

	protected override void Awake()
	{
		base.Awake();
		Item_Booster.Used += OnBoosterUsed;
	}

	protected override void OnDestroy()
	{
		Item_Booster.Used -= OnBoosterUsed;
		DestroyChallengeInstances();
		base.OnDestroy();
	}
}

using UnityEngine;
using Xunit;

/// <summary>
/// Challenges, stunts and the world's objects during a run: a player of the game's own class moving on the
/// slope through frames, the managers, and the challenge, stunt or world object as a component.
/// </summary>
public class ChallengeTests
{
	/// <summary>A fresh start with the managers a run's player needs and the local player at the origin.</summary>
	static Player StartRun()
	{
		GameFixture.Reload();
		new GameObject("PhysicsManager").AddComponent<PhysicsManager>();
		new GameObject("StuntManager").AddComponent<StuntManager>();
		new GameObject("Yodo1SDKManager").AddComponent<Yodo1SDKManager>();
		new GameObject("RankManager").AddComponent<RankManager>();
		new GameObject("ChallengeManager").AddComponent<ChallengeManager>();
		// The missions' save game records, as the launcher's MissionManager.Load gives them.
		foreach (Mission mission in new GameObject("MissionManager").AddComponent<MissionManager>().mainMissions)
			SaveGameManager.CurrentSaveGame.CreateMission(mission.MissionId, mission.Units, mission.Sorting);
		return PlayerManager.SpawnPlayer(null, PlayerManager.PlayerType.Human_Local, Vector3.zero, Quaternion.identity);
	}

	/// <summary>A challenge as the mission places one: loaded from the save game, then enabled; an item owns it.</summary>
	static T AddChallenge<T>(System.Action<T> setup) where T : Challenge
	{
		GameObject challengeObject = new GameObject("CHAL_TEST_" + typeof(T).Name);
		challengeObject.SetActive(false);
		T challenge = challengeObject.AddComponent<T>();
		challenge.description = "CHAL_MIS_MAIN_" + typeof(T).Name.ToUpper();
		setup(challenge);
		new GameObject("Item_Owner").AddComponent<Item>().challenges.Add(challenge);
		challenge.Load();
		challengeObject.SetActive(true);
		return challenge;
	}

	/// <summary>A world object on the ground ahead of the player, at distance x.</summary>
	static T Place<T>(float x) where T : Component
	{
		float height;
		PhysicsManager.Instance.GetGroundHeight(new Vector2(x, 0.0f), out height);
		GameObject placed = new GameObject(typeof(T).Name);
		placed.transform.position = new Vector3(x, height, 0.0f);
		return placed.AddComponent<T>();
	}

	static void AssertCompletedAndSaved(Challenge challenge, int savedValue)
	{
		Assert.True(challenge.IsComplete);
		Assert.False(challenge.gameObject.activeSelf);
		Assert.Equal(savedValue, SaveGameManager.GetChallengeValue(challenge.name));
		Assert.False(challenge.IsNew);
		Item owner = Object.FindObjectOfType<Item>();
		Assert.Equal(1, owner.PendingStars);
		challenge.IsFinalised = true;
		Assert.Equal(challenge.RewardStars, owner.CurrentStars);
	}

	[Fact]
	public void BackflipLandedCompletesTheChallengeAndScores()
	{
		Player player = StartRun();
		Challenge_Backflip challenge = AddChallenge<Challenge_Backflip>(c => c.countRequirements.count = 2);

		for (int jump = 0; jump < 2; jump++)
		{
			// Held in the air for a whole turn (540 degrees a second, 30 frames a second), then let go.
			player.SetPressed(true);
			EngineLoop.RunFrames(20);
			player.SetPressed(false);
			GameFixture.RunUntil(() => player.Actor.OnGround, 600);
			EngineLoop.RunFrame();
		}

		AssertCompletedAndSaved(challenge, 2);
		Assert.Equal(250 + 250 * 2, StuntManager.Instance.Score);
	}

	[Fact]
	public void BurningThroughAHazardCompletesTheBurnChallenge()
	{
		Player player = StartRun();
		Challenge_Burn burn = AddChallenge<Challenge_Burn>(c => c.burnRequirements.playerCategories.Add("skier"));
		Place<Hazard>(4.0f).category = "rock";
		player.Ignite(FlamePowerup.Level.Red);

		GameFixture.RunUntil(() => burn.IsComplete, 300);

		AssertCompletedAndSaved(burn, 1);
	}

	[Fact]
	public void PassingAMountCompletesTheBypassChallengeAndStuntsScore()
	{
		Player player = StartRun();
		Challenge_BypassMount challenge = AddChallenge<Challenge_BypassMount>(c => c.bypassMountRequirements.mountCategory = "yeti");
		InteractionTrigger yeti = Place<InteractionTrigger>(4.0f);
		yeti.category = "yeti";
		yeti.gameObject.AddComponent<PlayerSkierMountTrigger>();
		Place<InteractionTrigger>(8.0f).category = "snowman";

		GameFixture.RunUntil(() => player.transform.position.x > 8.0f, 300);

		AssertCompletedAndSaved(challenge, 1);
		// The yeti dodged at combo 1, the snowman passed at combo 2.
		Assert.Equal(100 + 100 * 2, StuntManager.Instance.Score);
	}

	[Fact]
	public void BurningPastABurnOnBypassCompletesItsChallenge()
	{
		Player player = StartRun();
		Challenge_BurnOnBypass challenge = AddChallenge<Challenge_BurnOnBypass>(c => c.burnRequirements.burnCategory = "tent");
		InteractionTrigger tent = Place<InteractionTrigger>(4.0f);
		tent.gameObject.AddComponent<BurnOnBypass>().burnCategory = "tent";
		player.Ignite(FlamePowerup.Level.Blue);

		GameFixture.RunUntil(() => player.transform.position.x > 4.0f, 300);

		AssertCompletedAndSaved(challenge, 1);
	}

	[Fact]
	public void SnowballBreakingOnAHazardCompletesTheChallengeAndScores()
	{
		StartRun();
		GameObject prefab = EngineLoop.CreatePrefab("Player_Snowball", typeof(Actor_Skier), typeof(Player_Snowball));
		prefab.GetComponent<Player_Snowball>().category = "snowball";
		PlayerManager.SpawnPlayer(prefab.GetComponent<Player_Snowball>(), PlayerManager.PlayerType.Human_Local, Vector3.zero, Quaternion.identity);
		Challenge_BreakSnowball challenge = AddChallenge<Challenge_BreakSnowball>(c => c.breakRequirements.playerCategory = "snowball");
		Place<Hazard>(4.0f);

		GameFixture.RunUntil(() => challenge.IsComplete, 300);

		AssertCompletedAndSaved(challenge, 1);
		Assert.Equal(1000, StuntManager.Instance.Score);
	}

	/// <summary>A breakable box standing on the ground at x, with its rules set by setup.</summary>
	static BreakableCollisionHandler PlaceBreakable(float x, System.Action<BreakableCollisionHandler> setup)
	{
		Collider2D collider = Place<BoxCollider2D>(x);
		collider.gameObject.SetActive(false);
		BreakableCollisionHandler breakable = collider.gameObject.AddComponent<BreakableCollisionHandler>();
		setup(breakable);
		collider.gameObject.SetActive(true);
		return breakable;
	}

	[Fact]
	public void ABreakableBreaksByItsRules()
	{
		Player player = StartRun();
		// Only an airborne hit breaks the first: the skier on the ground is stopped against it.
		BreakableCollisionHandler solid = PlaceBreakable(4.0f, b => b.airCollisionOnly = true);
		// A side hit is steeper than maxNormalAngle: the second breaks, hurting the skier through its hazard.
		GameObject hazardObject = new GameObject("Hazard");
		hazardObject.SetActive(false);
		Hazard hazard = hazardObject.AddComponent<Hazard>();
		Hazard hitHazard = null;
		Player.HitHazard += (p, h, info) => hitHazard = h;
		BreakableCollisionHandler broken = PlaceBreakable(8.0f, b =>
		{
			b.hazard = hazard;
			b.alwaysDestroy = true;
			b.destroyableOwner = b.gameObject.AddComponent<AvalancheDestroyable>();
		});

		float slowest = float.MaxValue;
		GameFixture.RunUntil(() =>
		{
			if (player.transform.position.x > 3.0f && player.transform.position.x < 5.0f)
				slowest = Mathf.Min(slowest, player.Actor.Velocity.x);
			return player.transform.position.x > 9.0f;
		}, 600);

		Assert.True(slowest < 0.5f);
		Assert.False(player.Actor.IsCollisionIgnored(solid.Collider));
		Assert.True(solid);
		Assert.True(player.Actor.IsCollisionIgnored(broken.Collider));
		Assert.Same(hazard, hitHazard);
		Assert.False(broken);
	}

	/// <summary>The start's scene up to its mission and location loaded, the local player spawned at the start.</summary>
	static Player StartScene()
	{
		GameFixture.Start();
		GameFixture.RunUntil(() => Mission.Instance && Location.Instance, 1500);
		return PlayerManager.SpawnPlayer(null, PlayerManager.PlayerType.Human_Local, Mission.Instance.StartPos, Quaternion.identity);
	}

	[Fact]
	public void LowGravityCapsGravityForItsTime()
	{
		Player player = StartScene();
		GameObject lowGravityObject = new GameObject("LowGravity");
		lowGravityObject.SetActive(false);
		LowGravity lowGravity = lowGravityObject.AddComponent<LowGravity>();
		lowGravity.effectsNode = new GameObject("Effects").transform;
		lowGravity.effectsNode.parent = lowGravityObject.transform;
		lowGravity.particleSystem = lowGravity.effectsNode.gameObject.AddComponent<ParticleSystem>();
		lowGravityObject.SetActive(true);
		Place<MultiEffectTrigger>(player.transform.position.x + 4.0f).category = lowGravity.multiEffectTriggerCategory;

		GameFixture.RunUntil(() => lowGravity.IsActive, 300);
		EngineLoop.RunFrame();
		Assert.Equal(lowGravity.gravity, Physics2D.gravity.y);

		GameFixture.RunUntil(() => !lowGravity.IsActive, Mathf.CeilToInt(lowGravity.duration * 30.0f) + 10);
		EngineLoop.RunFrame();
		Assert.Equal(-50.0f, Physics2D.gravity.y);
	}

	[Fact]
	public void TheInRunBoostersAct()
	{
		Player player = StartScene();
		SaveGameManager.AddRewardItem("Item_Booster_SuperBlueBoost", 1);
		Item_Booster superBlue = (Item_Booster)ItemManager.Instance.GetItem("Item_Booster_SuperBlueBoost");
		superBlue.Use();
		EngineLoop.RunFrame();
		Assert.Equal(FlamePowerup.Level.SuperBlue, player.IgnitionLevel);
		Assert.Equal(0, superBlue.CurrentCount);

		// The magnet pulls a coin within its radius towards the player.
		Item_CoinMagnet magnet = (Item_CoinMagnet)ItemManager.Instance.GetItem("Item_Booster_CoinMagnet");
		Collectable_Coin coin = Place<Collectable_Coin>(player.transform.position.x - 6.0f);
		float startDistance = (coin.transform.position - player.transform.position).magnitude;
		SaveGameManager.AddRewardItem(magnet.name, 1);
		magnet.Use();
		EngineLoop.RunFrames(3);
		Assert.True((coin.transform.position - player.transform.position).magnitude < startDistance);

		// The instant mount puts the player on a mount moving at least its minimum speed.
		Item_InstantMount instantMount = (Item_InstantMount)ItemManager.Instance.GetItem("Item_Booster_PocketRocket");
		Player mounted = null;
		Player.Mounted += (from, to, source, wasDamageDone) => mounted = to;
		SaveGameManager.AddRewardItem(instantMount.name, 1);
		instantMount.Use();
		Assert.NotNull(mounted);
		Assert.Same(mounted, Player.Instance);
		Assert.True(Vector2.Dot(mounted.Actor.Velocity, Vector2.right) >= instantMount.minSpeed);
	}

	/// <summary>
	/// A run begun from the title's map, as RunTests begins one: the missions hold the challenge (a prefab in their
	/// list) and place it as they place their own.
	/// </summary>
	static T StartMissionRun<T>(System.Action<T> setup) where T : Challenge
	{
		GameFixture.StartAtTitle();
		T challengePrefab = EngineLoop.CreatePrefab("CHAL_TEST_" + typeof(T).Name, typeof(T)).GetComponent<T>();
		challengePrefab.description = "CHAL_MIS_MAIN_" + typeof(T).Name.ToUpper();
		setup(challengePrefab);
		foreach (Mission mission in MissionManager.Instance.mainMissions)
			mission.challenges.Insert(0, challengePrefab);
		if (!Mission.Instance.challenges.Contains(challengePrefab))
			Mission.Instance.challenges.Insert(0, challengePrefab);
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		return challengePrefab;
	}

	[Fact]
	public void TimeWithoutAHitCompletesTheAvoidHazardsChallenge()
	{
		Challenge_AvoidHazards prefab = StartMissionRun<Challenge_AvoidHazards>(c =>
		{
			c.timeRequirement = 3.0f;
			c.hazardCategories.Add("rock");
		});
		Player player = Player.Instance;
		Place<Hazard>(player.transform.position.x + 6.0f).category = "rock";
		float hitTime = 0.0f;
		Player.HitHazard += (p, h, info) => hitTime = h.category == "rock" ? Time.time : hitTime;

		GameFixture.RunUntil(() => prefab.IsComplete, 600);

		// The hit restarted the stretch: three seconds from the hit, not from the start.
		Assert.True(hitTime > 0.0f);
		Assert.True(Time.time - hitTime >= 3.0f - 0.05f);
		Assert.Equal(3, SaveGameManager.GetChallengeValue(prefab.name));
		Assert.Equal(1, Mission.Instance.PendingStars);
	}

	[Fact]
	public void DistanceWithoutCollectingCompletesTheAvoidCollectChallenge()
	{
		Challenge_AvoidCollect prefab = StartMissionRun<Challenge_AvoidCollect>(c =>
		{
			c.distanceRequirement = 30;
			c.collectableCategories = new[] { "coin" };
		});
		Player player = Player.Instance;
		Place<Collectable_Coin>(player.transform.position.x + 10.0f).category = "coin";
		int collectedAt = -1;
		Collectable.OnPlayerCollect += (p, c) => collectedAt = c.category == "coin" ? Mission.Instance.CurrentDistance : collectedAt;

		GameFixture.RunUntil(() => prefab.IsComplete, 900);

		// The last coin restarted the count: thirty metres from it.
		Assert.True(collectedAt >= 0);
		Assert.True(Mission.Instance.CurrentDistance - collectedAt >= 30);
		Assert.Equal(30, SaveGameManager.GetChallengeValue(prefab.name));
	}

	[Fact]
	public void TimeOffAMountCompletesTheAvoidMountsChallenge()
	{
		Challenge_AvoidMounts prefab = StartMissionRun<Challenge_AvoidMounts>(c => c.timeRequirement = 2.0f);
		Player yeti = EngineLoop.CreatePrefab("Yeti", typeof(Actor_Skier), typeof(Player)).GetComponent<Player>();
		yeti.category = "yeti";
		yeti.timeToLive = 1.0f;
		EngineLoop.RunFrames(30);
		Player.Instance.Mount(yeti, Player.Instance.transform.position, Quaternion.identity, false, Vector3.zero, null, false);
		float mountedAt = Time.time;

		GameFixture.RunUntil(() => prefab.IsComplete, 300);

		// The ride restarted the time: a second on the yeti, then two seconds as a skier.
		Assert.True(Time.time - mountedAt >= 3.0f - 0.05f);
		Assert.Equal(2, SaveGameManager.GetChallengeValue(prefab.name));
	}

	[Fact]
	public void DistanceWithoutAnEffectCompletesTheAvoidTriggerEffectChallenge()
	{
		Challenge_AvoidTriggerEffect prefab = StartMissionRun<Challenge_AvoidTriggerEffect>(c =>
		{
			c.distanceRequirement = 30;
			c.effectCategories = new[] { "wind" };
		});
		Place<EffectTrigger>(Player.Instance.transform.position.x + 10.0f).effectCategory = "wind";
		int triggeredAt = -1;
		EffectTrigger.OnPlayerTriggerEffect += (p, e) => triggeredAt = Mission.Instance.CurrentDistance;

		GameFixture.RunUntil(() => prefab.IsComplete, 900);

		Assert.True(triggeredAt >= 0);
		Assert.True(Mission.Instance.CurrentDistance - triggeredAt >= 30);
		Assert.Equal(30, SaveGameManager.GetChallengeValue(prefab.name));
	}

	[Fact]
	public void AnEquippedItemsChallengeCountsDuringAMainMission()
	{
		GameFixture.StartAtTitle();
		Item equipment = ItemManager.Instance.GetItemSet("equipment").EquippedItem;
		Challenge_AvoidHazards prefab = EngineLoop.CreatePrefab("CHAL_TEST_ITEM", typeof(Challenge_AvoidHazards)).GetComponent<Challenge_AvoidHazards>();
		prefab.description = "CHAL_ITEM_TEST";
		prefab.timeRequirement = 1.0f;
		equipment.challenges.Add(prefab);
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();

		GameFixture.RunUntil(() => prefab.IsComplete, 300);

		Assert.Equal(1, SaveGameManager.GetChallengeValue(prefab.name));
		Assert.Equal(1, equipment.PendingStars);
		Assert.Equal(0, Mission.Instance.PendingStars);
	}
}

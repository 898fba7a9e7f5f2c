/*
 * Drives whole runs of the game, frame by frame, to check what its missions, maps and locations
 * bring. Each test starts from a fresh start through GameFixture with its own data folder. The
 * helpers then reach a run, the map screen or the store. StartRun owns a locked map before
 * selecting it and plays until the run is under way. OpenMapOn leaves the map screen settled on a
 * chosen mission. WatchPurchaseFailure records the store's next failure reason for polling.
 * RunJumpingRocks taps the press input whenever a rock lies just ahead of a grounded player.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run's content as the start's scene and data hold it: the missions' challenges from the challenge table, their
/// stars and medals on the rank screen, the maps' prices from the shop values, the locations' world objects and
/// threats, and the boosters GameLoad offers.
/// </summary>
public class ContentTests
{
	/// <summary>
	/// Builds the name from the map, so "PenguinPeaks" asks for "Mission_Main_PenguinPeaks".
	/// </summary>
	static Mission MainMission(string map)
	{
		return MissionManager.Instance.GetMissionByMissionName("Mission_Main_" + map);
	}

	/// <summary>From the title, a run on the map, owned (as a bought map is) when it is locked.</summary>
	static void StartRun(string map)
	{
		GameFixture.StartAtTitle();
		Mission mission = MainMission(map);
		// Granting the mission's name as a reward item with count 1 unlocks the map without
		// paying. An unlocked map is left alone, so nothing is granted twice.
		if (!mission.Unlocked)
			SaveGameManager.AddRewardItem(mission.name, 1, string.Empty);
		// Selecting on the map screen before StartRunFromMap makes its start button launch this
		// mission rather than the one the screen opened on.
		GUIScreen.Get<GUIScreen_HubMainMissions>().SelectMission(mission);
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
	}

	static GUIScreen_HubMainMissions OpenMapOn(string map)
	{
		GameFixture.StartAtTitle();
		var screen = GUIScreen.Get<GUIScreen_HubMainMissions>();
		GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(screen, "map");
		// Waits for the transition to finish, both open and not blocked, so the selection is made
		// on a settled screen.
		GameFixture.RunUntil(() => screen.IsOpen && !GUIScreenManager.IsBlocked);
		screen.SelectMission(MainMission(map));
		// Five frames let the mission buttons follow the new selection before the caller reads
		// their labels.
		EngineLoop.RunFrames(5);
		return screen;
	}

	/// <summary>The reason of the next purchase that fails, once the store has answered.</summary>
	static Func<string> WatchPurchaseFailure()
	{
		// Starts as null so callers can poll for any answer. The handler stays subscribed, so a
		// later failure overwrites the reason.
		string reason = null;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += r => reason = r;
		return () => reason;
	}

	/// <summary>Runs on, jumping (without a flip) over the rocks just ahead.</summary>
	static void RunJumpingRocks(Func<bool> condition, int maxFrames)
	{
		GameFixture.RunUntil(() =>
		{
			Player player = Player.Instance;
			// A rock counts when its x lies strictly between 1 and 4 units ahead. With the player
			// at x = 10, a rock at 12.5 (gap 2.5) triggers a jump; one at 10.5 or 15 does not.
			if (player && player.Actor.OnGround && Hazard.Active.Exists(h => h.category == "rock"
				&& h.transform.position.x - player.transform.position.x > 1.0f && h.transform.position.x - player.transform.position.x < 4.0f))
			{
				// Pressing and releasing within one frame gives only a tap, unlike the 20 held
				// frames the rank test uses for a flip.
				player.SetPressed(true);
				player.SetPressed(false);
			}
			// Checked every frame after any jump; RunUntil asserts if it is still false after
			// maxFrames.
			return condition();
		}, maxFrames);
	}

	[Fact]
	public void ARunListsTheChallengesItsMissionsRowsName()
	{
		GameFixture.StartAtTitle();
		// The rows name all nine kinds, spread over the maps.
		Assert.Equal(9, MissionManager.Instance.mainMissions.SelectMany(m => m.challenges).Select(c => c.GetType()).Distinct().Count());

		// No map is selected, so the run is on the map screen's opening mission, which the listed
		// names show is PenguinPeaks.
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();

		var challengeList = GUIPiece.Get<GUIPiece_GameChallengeList>();
		Assert.True(challengeList.IsShowingList);
		// Reads each list element's challenge in display order, so the next assertion also checks
		// the order.
		Challenge[] listed = Enumerable.Range(0, challengeList.list.ElementCount).Select(i => challengeList.list.GetElementAt<GUIElement_GameChallenge>(i).Challenge).ToArray();
		Assert.Equal(new[] { "Challenge_PenguinPeaks_Backflip", "Challenge_PenguinPeaks_AvoidHazards", "Challenge_PenguinPeaks_BypassMount" }, listed.Select(c => c.name));
		Challenge_Backflip backflip = Assert.IsType<Challenge_Backflip>(listed[0]);
		Assert.Equal(2, backflip.countRequirements.count);
		Assert.Equal("CHAL_MIS_MAIN_PENGUINPEAKS_BACKFLIP", backflip.description);
		Assert.Equal(15.0f, Assert.IsType<Challenge_AvoidHazards>(listed[1]).timeRequirement);
		// Every listed challenge is worth one star and sits under the running mission's transform.
		Assert.True(listed.All(c => c.RewardStars == 1 && c.transform.IsChildOf(Mission.Instance.transform)));
	}

	[Fact]
	public void CompletedChallengesAndMedalsFillTheRankScreensStarsAndRaiseTheRank()
	{
		StartRun("PenguinPeaks");
		Mission mission = MainMission("PenguinPeaks");
		Player player = Player.Instance;
		// Three flips: the backflip challenge, and the stunt points for the gold medal.
		for (int flip = 0; flip < 3; flip++)
		{
			// Held in the air for a whole turn, then let go.
			player.SetPressed(true);
			// Twenty frames of holding in the air make one full turn before release.
			EngineLoop.RunFrames(20);
			player.SetPressed(false);
			// Waits up to 300 frames for the landing. One more frame lets the landing be handled
			// before the next press.
			GameFixture.RunUntil(() => player.Actor.OnGround, 300);
			EngineLoop.RunFrame();
		}
		Assert.True(mission.challenges.OfType<Challenge_Backflip>().Single().IsComplete);
		// Then keeps jumping rocks until the avoid-hazards challenge completes, within 3000
		// frames.
		RunJumpingRocks(() => mission.challenges.OfType<Challenge_AvoidHazards>().Single().IsComplete, 3000);

		var dead = GUIScreen.Get<GUIScreen_GameDead>();
		// The run goes on until the threat catches the player and the dead screen settles.
		GameFixture.RunUntil(() => dead.IsOpen && !GUIScreenManager.IsBlocked, 4000);
		// Closing the dead screen, rather than buying the revive, leads to the game over screen.
		UICamera.Click(dead.CloseButton.gameObject);
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked);
		UICamera.Click(over.submitButton.gameObject);
		EngineLoop.RunFrames(30);
		// Two challenges (three if a yeti was passed) and the three medals: the five stars of rank 1 and more.
		int stars = ChallengeManager.Instance.GetAllUnfinalisedObjectives().Count;
		// At least, not exactly, five, because the yeti challenge completes only when a yeti
		// happened to be passed.
		Assert.True(stars >= 5);
		UICamera.Click(over.nextButton.gameObject);

		var rank = GUIScreen.Get<GUIScreen_Rank>();
		// Five star elements are rank 1's row on the rank screen.
		GameFixture.RunUntil(() => rank.IsOpen && rank.currentStarsList.ElementCount == 5);
		GameFixture.RunUntil(() => rank.currentStarsList.GetElementAt<GUIElement_CommonStar>(0).filledSprite.enabled, 600);
		Assert.Equal(1, RankManager.Instance.CurrentRank);
		// The stars fill one at a time, so right after the first fills the second is still empty
		// and the rank is still 1.
		Assert.False(rank.currentStarsList.GetElementAt<GUIElement_CommonStar>(1).filledSprite.enabled);
		// Once rank 1's five stars are filled, the rank and its label both move to 2.
		GameFixture.RunUntil(() => RankManager.Instance.CurrentRank == 2 && rank.rankNumberLabel.text == "2", 3000);
		// The stars past rank 1 start the new row; five stars push the next map.
		GameFixture.RunUntil(() => rank.titleLabel.text == "NEW_MAP", 900);
		// Worked example: with 6 stars, rank 1 takes 5, so one star is filled in the new row and
		// StarsForCurrentRank is 1.
		Assert.Equal(stars - 5, Enumerable.Range(0, 5).Count(i => rank.currentStarsList.GetElementAt<GUIElement_CommonStar>(i).filledSprite.enabled));
		Assert.Equal(stars - 5, RankManager.Instance.StarsForCurrentRank);
		Assert.Equal(stars, mission.CurrentStars);
		// The buy-map button on the rank screen opens the map screen with the pushed map,
		// JurassicLark, selected.
		UICamera.Click(rank.buyMapButton.gameObject);
		Assert.Same(MainMission("JurassicLark"), GUIScreen.Get<GUIScreen_HubMainMissions>().CurrentMission);
	}

	[Fact]
	public void TheMapShowsALockedMapsTokenPriceOffersTheTokenPackAndSellsItForTokens()
	{
		GUIScreen_HubMainMissions map = OpenMapOn("JurassicLark");
		Mission mission = MainMission("JurassicLark");
		var buttons = GUIPiece.Get<GUIPiece_HubMissionButtons>();
		Assert.True(buttons.IsShowing);
		// A locked JurassicLark is priced at 100 tokens, and its start button stays disabled while
		// it is locked.
		Assert.Equal("100", buttons.CostLabel.text);
		Assert.Equal("gui_icon_token", buttons.ButtonIconSprite.spriteName);
		Assert.True(map.startButton.IsDisabled);

		// Too few tokens: the token pack goes to billing, which stays unpaid.
		Func<string> failure = WatchPurchaseFailure();
		// With 0 tokens the left button buys the token pack instead. No test payment result is
		// set, so billing answers "fail" and nothing changes.
		UICamera.Click(buttons.BuyButtonLeft.gameObject);
		GameFixture.RunUntil(() => failure() != null, 60);
		Assert.Equal("fail", failure());
		Assert.False(mission.Unlocked);
		Assert.Equal(0, SaveGameManager.Tokens);

		// 130 tokens cover the 100-token price, leaving 30 once the map unlocks.
		SaveGameManager.AddTokens(130);
		UICamera.Click(buttons.BuyButtonLeft.gameObject);
		EngineLoop.RunFrames(5);
		Assert.True(mission.Unlocked);
		Assert.Equal(30, SaveGameManager.Tokens);
		Assert.False(map.startButton.IsDisabled);
	}

	[Fact]
	public void TheMoneyMapsBuyReachesBillingAndStaysLockedUnpaid()
	{
		OpenMapOn("TwisterCanyon");
		Mission mission = MainMission("TwisterCanyon");
		var buttons = GUIPiece.Get<GUIPiece_HubMissionButtons>();
		// TwisterCanyon is priced in money, so its buy goes to the store under the mission's
		// product id.
		Assert.Equal("6 元", buttons.CostLabel.text);
		Assert.Equal("product_map_twistercanyon", mission.ProductID);

		Func<string> failure = WatchPurchaseFailure();
		UICamera.Click(buttons.BuyButtonLeft.gameObject);
		GameFixture.RunUntil(() => failure() != null, 60);

		// Billing answered (a product the store did not know would fail as "error").
		Assert.Equal("fail", failure());
		Assert.False(mission.Unlocked);
		EngineLoop.RunFrames(10);
		// Ten frames later the failure shows as a tip titled GIFT_FAIL.
		Assert.Equal("GIFT_FAIL", GUIPiece.Get<GUIPiece_Tip>().titleLabel.text);
	}

	[Fact]
	public void AMapTrialBoughtOnTheMapPlaysItsAllowedRunsThenTheMapIsLockedAgain()
	{
		// With this online switch on, the map shows the Android buttons piece, which offers a
		// trial.
		using (GameFixture.OnlineParameters("SupportThirdPaySwitch=on"))
		{
			GUIScreen_HubMainMissions map = OpenMapOn("TwisterCanyon");
			Mission mission = MainMission("TwisterCanyon");
			var buttons = GUIPiece.Get<GUIPiece_HubMissionAndroidButtons>();
			Assert.True(buttons.IsShowing);
			// A true test result makes the trial's payment succeed. It is set back to false right
			// after, so no later purchase in the test is paid.
			Yodo1U3dPayment.SetTestPurchaseResult(true);
			UICamera.Click(buttons.BuyButtonRight.gameObject);
			UICamera.Click(GUIPiece.Get<GUIPiece_BuyMap>().b_messagePay.gameObject);
			GameFixture.RunUntil(() => SaveGameManager.GetTryMapCount(mission.name) > 0, 600);
			Yodo1U3dPayment.SetTestPurchaseResult(false);

			// Counts down from maxCount, and each start uses one try. For example, with maxCount 3
			// the counts after each start are 2, 1, then 0.
			for (int run = GUIPiece_HubMissionAndroidButtons.maxCount; run > 0; run--)
			{
				GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Title>().IsOpen && !GUIScreenManager.IsBlocked);
				GameFixture.StartRunFromMap();
				GameFixture.RunUntilPlaying();
				Assert.Equal(mission.name, Mission.Instance.name);
				Assert.Equal(run - 1, SaveGameManager.GetTryMapCount(mission.name));
				// Its challenges wait until their map's unlock level is reached.
				Assert.Equal(0, GUIPiece.Get<GUIPiece_GameChallengeList>().list.ElementCount);
				// Pausing and going home, then confirming the tip, returns to the title for the
				// next start.
				Mission.Instance.Pause();
				GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_GamePause>().IsOpen && !GUIScreenManager.IsBlocked);
				UICamera.Click(GUIScreen.Get<GUIScreen_GamePause>().homeButton.gameObject);
				UICamera.Click(GUIPiece.Get<GUIPiece_Tip>().SureButton.gameObject);
			}

			// The last run used the trial up: back to the first map, the trial's map locked.
			GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Title>().IsOpen && Mission.Instance.name == "Mission_Main_PenguinPeaks");
			Assert.False(mission.Unlocked);
			map.SelectMission(mission);
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(map, "map");
			GameFixture.RunUntil(() => map.IsOpen && !GUIScreenManager.IsBlocked);
			// Reopening the map on the trial's mission shows it locked again, with start disabled.
			Assert.True(map.startButton.IsDisabled);
		}
	}

	[Fact]
	public void APenguinPeaksRunMeetsAJumpPadABreakableAndLowGravity()
	{
		GameFixture.StartAtTitle();
		// No map is selected, so this is the default PenguinPeaks run.
		GameFixture.StartRunFromMap();
		// The world's spawner is there from the start of the first run.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SpawnManager>());
		GameFixture.RunUntilPlaying();
		bool launched = false, broken = false;
		// Counts a take-off only when upward speed exceeds 5 with a jump pad within 3 units in x.
		// The |= keeps the flag true once it is set.
		Player.LeftGround += p => launched |= p.Actor.Velocity.y > 5.0f
			&& UnityEngine.Object.FindObjectsOfType<JumpPad>().Any(j => Mathf.Abs(j.transform.position.x - p.transform.position.x) < 3.0f);
		// Set only when a crate is broken by the player, not by anything else.
		AvalancheDestroyable.Destroyed += (d, p) => broken |= d.name.StartsWith("Crate") && p == Player.Instance;

		GameFixture.RunUntil(() => launched && broken && LowGravity.Instance.IsActive, 3000);

		// One frame after low gravity turns on, the physics gravity's y equals its value.
		EngineLoop.RunFrame();
		Assert.Equal(LowGravity.Instance.gravity, Physics2D.gravity.y);
		Assert.True(Mission.Instance.IsRunning);
	}

	[Fact]
	public void TheJurassicLarksPoliceChaseAndCatchThePlayer()
	{
		StartRun("JurassicLark");
		// The location's threat is the police, and they start behind the player.
		Police police = Assert.IsType<Police>(Threat.Instance);
		Assert.True(Player.Instance.transform.position.x > police.transform.position.x);

		var dead = GUIScreen.Get<GUIScreen_GameDead>();
		GameFixture.RunUntil(() => dead.IsOpen, 4000);

		Assert.True(UnityEngine.Object.FindObjectOfType<Policeman>().IsAttacking);
		// At the catch, the player's object becomes the location's dead-player prefab.
		Assert.Equal(Location.Instance.GetDeadPlayerPrefab().name, Player.Instance.name);
	}

	[Fact]
	public void TheNorthPolesOceanRocksItsBuoys()
	{
		StartRun("NorthPole");
		Assert.True(Ocean.Instance.transform.IsChildOf(Location.Instance.transform));
		// Waits up to 1500 frames for a buoy to spawn.
		GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<Buoy>(), 1500);
		Buoy buoy = UnityEngine.Object.FindObjectOfType<Buoy>();
		Vector3 position = buoy.transform.position;
		Quaternion rotation = buoy.transform.rotation;

		EngineLoop.RunFrames(10);

		// Ten frames later the buoy has moved up or down and tilted but kept its x.
		Assert.NotEqual(position.y, buoy.transform.position.y);
		Assert.Equal(position.x, buoy.transform.position.x);
		Assert.NotEqual(rotation, buoy.transform.rotation);
	}

	[Fact]
	public void ARevivedPlayersYetiRideEndsAsAPlayerThatCanBeCaughtAgain()
	{
		StartRun("PenguinPeaks");
		var dead = GUIScreen.Get<GUIScreen_GameDead>();
		GameFixture.RunUntil(() => dead.IsOpen && !GUIScreenManager.IsBlocked, 4000);
		// The buy button on the dead screen revives the player.
		UICamera.Click(dead.buyButton.gameObject);
		GameFixture.RunUntil(() => !dead.IsOpen, 300);
		SpawnParams yeti = Location.Instance.spawnSettings.spawnParams.Single(s => s.name == "Yeti");
		// Mounts the yeti from the location's spawn settings directly, rather than waiting for one
		// to appear on the slope.
		Player.Instance.Mount(yeti.prefab.GetComponent<PlayerSkierMountTrigger>().mountPrefab, Player.Instance.transform.position, Quaternion.identity, false, Vector3.zero, null, false);

		// The ride has ended once the player's category is no longer "yeti".
		GameFixture.RunUntil(() => Player.Instance.category != "yeti", 300);

		Assert.True(Player.Instance.CanDieByAvalanche());
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_GameOver>().IsOpen, 3000);
	}

}

/*
 * Exercises the game's menus by driving simulated clicks, touch notifications and console
 * commands, then advancing the engine loop and checking screen state, saved properties and logged
 * analytics. The helpers wrap the common waits: Click runs 60 frames after each click, Open
 * retries a push until it is accepted, and ShowsPage waits for a page texture and then 15 more
 * frames. Tests that restart on GameFixture.DataPath check what a later start reads back from the
 * same data folder.
 */
using System;
using UnityEngine;
using Xunit;

public class GuiTests
{
	/// <summary>
	/// The 60 frames after the click give any screen change it starts time to play before the
	/// caller asserts or clicks again.
	/// </summary>
	static void Click(Component button)
	{
		UICamera.Click(button.gameObject);
		EngineLoop.RunFrames(60);
	}

	/// <summary>Pushes the screen once the screen manager takes it and waits for it to open.</summary>
	static void Open(GUIScreen screen)
	{
		// The push is made inside the condition, so it is tried again on each check until the
		// manager accepts it.
		GameFixture.RunUntil(() => GUIScreenManager.PushScreen(screen));
		// Waiting also for the manager to be unblocked lets the caller's next click reach the open
		// screen; 120 is the limit passed to RunUntil.
		GameFixture.RunUntil(() => screen.IsOpen && !GUIScreenManager.IsBlocked, 120);
	}

	/// <summary>A first start, run until the launcher hands over to the tutorial.</summary>
	static GUIScreen_Tutorials StartFirstRun()
	{
		GameFixture.Start();
		GUIScreen_Tutorials tutorials = GUIScreen.Get<GUIScreen_Tutorials>();
		// A first start is expected to reach the tutorial screen on its own, with no clicks.
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen == tutorials);
		return tutorials;
	}

	[Fact]
	public void OnAFirstRunTheCharacterSetupLeadsIntoTheFirstRunAndIsNotShownAgain()
	{
		GUIScreen_Tutorials tutorials = StartFirstRun();
		Click(tutorials.femaleButton);
		Click(tutorials.SureEditName);
		Click(tutorials.snowboardButton);
		Click(tutorials.hardButton);
		// A play count above zero is the sign that the first game has started after the last setup
		// choice.
		GameFixture.RunUntil(() => SaveGameManager.PlayGameCount > 0);

		// The run began through to its last step, the analytics of the first game.
		Assert.Contains(Yodo1U3dAnalytics.LoggedEvents, e => e.StartsWith("track BEGIN_FIRST_GAME"));
		Assert.True(tutorials.HasShownIntro);
		Assert.Equal(Difficulty.Hard, RankManager.Instance.CurrentDifficulty);
		Assert.Equal(tutorials.femaleAvatar, SaveGameManager.LocalPlayerAvatar);

		// Restarting on the same data folder must bring up the title instead of the tutorial, so
		// the finished setup has to have been saved.
		GameFixture.Start(GameFixture.DataPath);
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen == GUIScreen.Get<GUIScreen_Title>());
		Assert.False(GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_Tutorials>()));
	}

	static TutorialManager.Page Page(string textureName, TutorialButtonAction buttonAction = TutorialButtonAction.None)
	{
		// Every page gets the same button text; only the texture name and the button action vary
		// between test pages.
		return new TutorialManager.Page { textureName = textureName, buttonAction = buttonAction, buttonText = "GO" };
	}

	/// <summary>A first run with two page sets; returns the tutorial screen once its first page is up.</summary>
	static GUIScreen_Tutorials OpenTutorialPages(TutorialButtonAction linkAction)
	{
		GameFixture.Start();
		// The page sets are replaced right after the start and before the tutorial screen is
		// fetched, so the screen shows these pages; the link page is second in the first set.
		TutorialManager.Instance.pageSets = new[]
		{
			new TutorialManager.PageSet { name = "basics", pages = new[] { Page("jump"), Page("link", linkAction) } },
			new TutorialManager.PageSet { name = "tricks", pages = new[] { Page("flip") } },
		};
		GUIScreen_Tutorials tutorials = GUIScreen.Get<GUIScreen_Tutorials>();
		ShowsPage(tutorials, "jump");
		return tutorials;
	}

	static void ShowsPage(GUIScreen_Tutorials tutorials, string textureName)
	{
		// The texture loader's name is the sign that a page is up; the 15 extra frames let its
		// transition finish before the next input.
		GameFixture.RunUntil(() => tutorials.pageTextureLoader.TextureName == textureName);
		EngineLoop.RunFrames(15);
	}

	[Fact]
	public void TheIntroPagesTurnForwardAndBackAndContinueLeadsToTheSetup()
	{
		GameFixture.Start();
		GUIScreen_Tutorials tutorials = GUIScreen.Get<GUIScreen_Tutorials>();
		GameFixture.RunUntil(() => tutorials.pageDescriptionLabel.text == "TUTORIAL_INTRO_1");
		EngineLoop.RunFrames(15);
		// The text returned by the command must contain the next page's label, so one press moves
		// from the first page to the second.
		Assert.Contains("TUTORIAL_INTRO_2", Program.Execute("nextButton"));

		// A swipe to the right goes back a page.
		UICamera.Notify(tutorials.pageTouchInteraction.gameObject, "OnPress", true);
		// The drag moves 700 units in positive x between press and release, which the test expects
		// to be read as a swipe back.
		UICamera.Notify(tutorials.pageTouchInteraction.gameObject, "OnDrag", new Vector2(700f, 0f));
		UICamera.Notify(tutorials.pageTouchInteraction.gameObject, "OnPress", false);
		GameFixture.RunUntil(() => tutorials.pageDescriptionLabel.text == "TUTORIAL_INTRO_1", 60);
		EngineLoop.RunFrames(15);

		Program.Execute("nextButton");
		// From the first page, two presses reach the third and last page, where the continue
		// button is expected to show.
		Assert.Contains("TUTORIAL_INTRO_3", Program.Execute("nextButton"));
		Assert.True(tutorials.continueButtonTransition.IsShowing);
		Program.Execute("continueButton");
		Assert.True(tutorials.chooseCostumeTransition.IsShowing);
		Assert.False(TutorialManager.Instance.HasUnviewedPageSets());
	}


	[Theory]
	[InlineData(TutorialButtonAction.ShowWorldMap, typeof(GUIScreen_HubMainMissions))]
	[InlineData(TutorialButtonAction.ShowShopBoosters, typeof(GUIScreen_HubShop))]
	[InlineData(TutorialButtonAction.ShowPhotos, typeof(GUIScreen_HubPhotos))]
	public void ATutorialPageLinkOpensItsScreen(TutorialButtonAction linkAction, Type screenType)
	{
		GUIScreen_Tutorials tutorials = OpenTutorialPages(linkAction);
		Click(tutorials.nextButton);
		ShowsPage(tutorials, "link");

		Click(tutorials.pageButton);
		// The exact type is compared, so a screen derived from the expected type does not pass;
		// 300 is the wait limit.
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen != null && GUIScreenManager.CurrentScreen.GetType() == screenType, 300);
	}

	[Fact]
	public void TheWorldHubShowsRankCoinsAndTheNewestPhotoOnTheHub()
	{
		StartFirstRun();
		// The hub's first photo frame shows the newest photo.
		GUIWorldHub.PhotoThumbnail frame = GUIWorldHub.Instance.photos[0];
		TrickShotManager.Instance.TakeTrickShot(false);
		GameFixture.RunUntil(() => ScreenshotManager.Instance.ScreenshotCount == 1, 30);
		SaveGameManager.AddCoins(250, "coins");

		Open(GUIScreen.Get<GUIScreen_Hub>());
		GameFixture.RunUntil(() => frame.material.mainTexture != null, 60);

		Assert.Equal(ScreenshotManager.Instance.RecentScreenshotId, frame.ScreenshotId);
		// A width of 256 is the thumbnail size, which PhotoTests also checks for the saved
		// thumbnail file.
		Assert.Equal(256, frame.material.mainTexture.width);
		Assert.Equal("250", GUIWorldHub.Instance.coinCountLabel.text);
		Assert.Equal(RankManager.Instance.CurrentRank.ToString(), GUIWorldHub.Instance.rankLabel.text);
	}

	[Fact]
	public void TheRatingPromptsButtonsRecordTheChoice()
	{
		StartFirstRun();
		GUIScreen_Rating rating = GUIScreen.Get<GUIScreen_Rating>();
		// With two runs still to go, Not now is expected to reset the countdown to 0 without
		// recording a rated version.
		SaveGameManager.SetProperty("runs_until_next_rating", 2);

		Open(rating);
		Click(rating.notNowButton);
		Assert.False(rating.IsOpen);
		Assert.Equal(0, SaveGameManager.GetProperty("runs_until_next_rating"));
		Assert.Equal(0, SaveGameManager.GetProperty("last_rated_version"));

		Open(rating);
		Click(rating.noThanksButton);
		Assert.Equal(GUIScreen_Rating.currentVersion, SaveGameManager.GetProperty("last_rated_version"));

		// Both properties are reset so the prompt is back in its not-yet-rated state before the
		// Okay path is tested.
		SaveGameManager.SetProperty("last_rated_version", 0);
		SaveGameManager.SetProperty("runs_until_next_rating", 2);
		Open(rating);
		Click(rating.okayButton);
		// A rating is saved at once.
		GameFixture.Reload(GameFixture.DataPath);
		Assert.Equal(GUIScreen_Rating.currentVersion, SaveGameManager.GetProperty("last_rated_version"));
		Assert.Equal(0, SaveGameManager.GetProperty("runs_until_next_rating"));
	}

	[Fact]
	public void TheDebugFpsReadoutShowsTheFrameRate()
	{
		GameFixture.Start();
		GUIPiece_DebugProfiling profiling = GUIPiece.Get<GUIPiece_DebugProfiling>();
		profiling.Show();
		EngineLoop.RunFrames(30);

		// The expected text is the inverse of the frame length to two decimals; a frame of 0.02
		// seconds gives "50.00".
		string frameRate = (1f / EngineLoop.FrameLength).ToString("F2");
		Assert.Equal(frameRate, profiling.instantLabel.text);
		Assert.Equal(frameRate, profiling.accumulationLabel.text);
		// The low-pass value is only checked to be filled in, because it need not match the steady
		// frame rate after 30 frames.
		Assert.NotEqual("", profiling.lowpassLabel.text);
	}

	[Fact]
	public void ANewStickerShownTwiceStaysShownAndHidesWhenCleared()
	{
		GameFixture.Reload();
		GUINewSticker sticker = new GameObject("sticker").AddComponent<GUINewSticker>();
		sticker.pivot = new GameObject("pivot").transform;
		// The pivot is a child of the sticker, and its active state and scale are what the
		// assertions read.
		sticker.pivot.parent = sticker.transform;

		sticker.IsShowing = true;
		// Setting true twice must not restart or cancel the show; after 30 frames the pivot must
		// be active at full scale.
		sticker.IsShowing = true;
		EngineLoop.RunFrames(30);
		Assert.True(sticker.IsShowing);
		Assert.True(sticker.pivot.gameObject.activeSelf);
		Assert.Equal(Vector3.one, sticker.pivot.localScale);

		sticker.IsShowing = false;
		EngineLoop.RunFrames(30);
		Assert.False(sticker.IsShowing);
		Assert.False(sticker.pivot.gameObject.activeSelf);
	}
}

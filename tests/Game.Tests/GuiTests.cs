using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GuiTests
{
	readonly ITestOutputHelper m_output;
	public GuiTests(ITestOutputHelper output) { m_output = output; }

	static void Click(Component button)
	{
		UICamera.Click(button.gameObject);
		EngineLoop.RunFrames(60);
	}

	[Fact]
	public void OnAFirstRunTheCharacterSetupLeadsIntoTheFirstRunAndIsNotShownAgain()
	{
		GameFixture.Start();
		GUIScreen_Tutorials tutorials = GUIScreen.Get<GUIScreen_Tutorials>();
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen == tutorials);

		Click(tutorials.femaleButton);
		Click(tutorials.SureEditName);
		Click(tutorials.snowboardButton);
		Click(tutorials.hardButton);
		GameFixture.RunUntil(() => SaveGameManager.PlayGameCount > 0);

		Assert.True(tutorials.HasShownIntro);
		Assert.Equal(Difficulty.Hard, RankManager.Instance.CurrentDifficulty);
		Assert.Equal(tutorials.femaleAvatar, SaveGameManager.LocalPlayerAvatar);

		GameFixture.Start(GameFixture.DataPath);
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen == GUIScreen.Get<GUIScreen_Title>());
		Assert.False(GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_Tutorials>()));
	}

	static TutorialManager.Page Page(string textureName, TutorialButtonAction buttonAction = TutorialButtonAction.None)
	{
		return new TutorialManager.Page { textureName = textureName, buttonAction = buttonAction, buttonText = "GO" };
	}

	/// <summary>A first run with two page sets; returns the tutorial screen once its first page is up.</summary>
	static GUIScreen_Tutorials OpenTutorialPages(TutorialButtonAction linkAction)
	{
		GameFixture.Start();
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
		GameFixture.RunUntil(() => tutorials.pageTextureLoader.TextureName == textureName);
		EngineLoop.RunFrames(15);
	}

	[Fact]
	public void TheTutorialPagesPageForwardAndBackThenLeadIntoTheSetup()
	{
		GUIScreen_Tutorials tutorials = OpenTutorialPages(TutorialButtonAction.None);
		Click(tutorials.nextButton);
		ShowsPage(tutorials, "link");

		// A swipe to the right goes back a page.
		UICamera.Notify(tutorials.pageTouchInteraction.gameObject, "OnPress", true);
		UICamera.Notify(tutorials.pageTouchInteraction.gameObject, "OnDrag", new Vector2(700f, 0f));
		UICamera.Notify(tutorials.pageTouchInteraction.gameObject, "OnPress", false);
		ShowsPage(tutorials, "jump");

		Click(tutorials.nextButton);
		ShowsPage(tutorials, "link");
		Click(tutorials.nextButton);
		ShowsPage(tutorials, "flip");
		Assert.True(tutorials.continueButtonTransition.IsShowing);
		Assert.True(TutorialManager.Instance.HasUnviewedPageSets());

		Click(tutorials.continueButton);
		Assert.False(TutorialManager.Instance.HasUnviewedPageSets());
		Assert.True(tutorials.chooseCostumeTransition.IsShowing);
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
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen != null && GUIScreenManager.CurrentScreen.GetType() == screenType, 300);
	}
}

/*
 * Checks the start-up path and the GUI rules under it. GameFixture.StartAtTitle runs the launcher
 * to the title. The tests then query the screen stack in GUIScreenManager and press title buttons
 * through Program. One test builds a GUIPiece by hand after GameFixture.Reload to time its show
 * and hide.
 */
using UnityEngine;
using Xunit;

/// <summary>The start: launcher to title (or the first run's tutorials), the screen manager's rules, pieces, the title menu.</summary>
public class StartTests
{
	[Fact]
	public void StartReachesTitleWithItsMenu()
	{
		GameFixture.StartAtTitle();

		Assert.True(GUIScreen_Launcher.LauncherDone);
		Assert.Equal(1, GUIScreenManager.ScreenCount);
		Assert.True(GUIPiece.Get<GUIPiece_TitleCenter>().IsShowing);
		foreach (string button in new[] { "exit_Button", "about_Button", "shop_Button", "versus_Button" })
			Assert.NotNull(Program.FindButton(button));
	}

	/// <summary>
	/// A push starts a transition and blocks the manager. While it runs, pop, push and SetScreens
	/// return false; PopToScreen on the screen already on top still returns true.
	/// </summary>
	[Fact]
	public void StackChangesAreRefusedWhileATransitionRuns()
	{
		GameFixture.StartAtTitle();
		GUIScreen title = GUIScreenManager.CurrentScreen;
		GUIScreen versus = GUIScreen.Get<GUIScreen_HubVersus>();

		Assert.True(GUIScreenManager.PushScreen(versus));
		Assert.True(GUIScreenManager.IsBlocked);
		Assert.False(GUIScreenManager.PopScreen());
		Assert.False(GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_HubShop>()));
		Assert.False(GUIScreenManager.SetScreens(title));
		Assert.True(GUIScreenManager.PopToScreen(versus));
		Assert.Same(versus, GUIScreenManager.CurrentScreen);

		GameFixture.RunUntil(() => !GUIScreenManager.IsBlocked);
		Assert.True(GUIScreenManager.PopScreen());
		Assert.Same(title, GUIScreenManager.CurrentScreen);
	}

	/// <summary>
	/// The object is built inactive so that the piece and its child transition both exist before it
	/// wakes; after one frame the piece has hidden itself.
	/// </summary>
	[Fact]
	public void PieceShowsAndHidesWithItsTransitions()
	{
		GameFixture.Reload();
		var pieceObject = new GameObject("piece");
		pieceObject.SetActive(false);
		var child = new GameObject("panel");
		child.transform.SetParent(pieceObject.transform, false);
		GUITransition transition = child.AddComponent<GUITransition>();
		transition.showDuration = transition.hideDuration = 0.3f;
		GUIPiece piece = pieceObject.AddComponent<GUIPiece>();
		pieceObject.SetActive(true);
		EngineLoop.RunFrame();
		Assert.False(pieceObject.activeSelf);

		// Show and Hide return the transition time of 0.3; the piece is only IsShown after the
		// transition ends, and it deactivates after hiding.
		Assert.Equal(0.3f, piece.Show());
		Assert.True(piece.IsShowing && pieceObject.activeSelf);
		Assert.False(piece.IsShown);
		GameFixture.RunUntil(() => piece.IsShown, 12);
		Assert.True(transition.IsShown);

		Assert.Equal(0.3f, piece.Hide());
		Assert.True(pieceObject.activeSelf);
		GameFixture.RunUntil(() => !pieceObject.activeSelf, 12);
		Assert.True(transition.IsHidden);
		Assert.False(piece.IsShowing);
	}

	/// <summary>
	/// About shows the help piece with the application version; versus makes the versus screen
	/// current with no screen transition running.
	/// </summary>
	[Fact]
	public void TitleMenuButtonsDoTheirJobs()
	{
		GameFixture.StartAtTitle();

		Program.Execute("about_Button");
		GUIPiece_Yodo1Help help = GUIPiece.Get<GUIPiece_Yodo1Help>();
		Assert.True(help.IsShowing);
		Assert.Contains(Application.version, help.m_version.text);

		Program.Execute("versus_Button");
		Assert.IsType<GUIScreen_HubVersus>(GUIScreenManager.CurrentScreen);
		Assert.False(Singleton<ScreenTransitionManager>.Instance.IsRunning);
	}
}

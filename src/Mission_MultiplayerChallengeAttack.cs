/*
 * Elapsed time starts counting only after OnPlayerSpawned sets m_hasGameStarted, so loading and
 * spawning do not use up gameDuration. OnStartMission resets both fields. OnGameLoaded shows the
 * game screen and spawns the player, and OnUpdateMission calls Finish once the total reaches
 * gameDuration. Pause and resume push or pop the pause screen depending on whether it is already
 * open.
 */
using UnityEngine;

/// <summary>
/// Timed multiplayer mode: players score stunts for gameDuration seconds; the run finishes when the
/// time is up (or the player is caught and not revived).
/// </summary>
public class Mission_MultiplayerChallengeAttack : Mission
{
	[Header("Challenge attack")]
	public float gameDuration = 120.0f;

	float m_elapsedTime;
	bool m_hasGameStarted;

	public override bool ShowDistanceSigns
	{
		get { return false; }
	}

	public override bool ShowBestDistanceSign
	{
		get { return false; }
	}

	public override bool IsMultiplayer
	{
		get { return true; }
	}

	public override bool EnablePowerups
	{
		get { return true; }
	}

	public override bool AllowRestart
	{
		get { return false; }
	}

	public override int Score
	{
		// Reads zero when no StuntManager instance exists.
		get { return StuntManager.Instance ? StuntManager.Instance.Score : 0; }
	}

	protected override void OnStartMission()
	{
		m_elapsedTime = 0.0f;
		m_hasGameStarted = false;
	}

	protected override void OnGameLoaded()
	{
		// Skips the screen change and spawn when the mission has stopped running by the time
		// loading ends.
		if (!IsRunning)
			return;

		GUIScreenManager.SetScreen<GUIScreen_Game>();
		InvokeSpawnPlayer();
	}

	protected override void OnPlayerSpawned()
	{
		m_hasGameStarted = true;
	}

	protected override void OnUpdateMission()
	{
		if (!m_hasGameStarted)
			return;

		m_elapsedTime += Time.deltaTime;

		if (m_elapsedTime >= gameDuration)
			Finish();
	}

	protected override void OnPauseMission()
	{
		GUIScreen_GamePause pauseScreen = GUIScreen.Get<GUIScreen_GamePause>();

		// The IsOpen check keeps a repeated pause from stacking a second pause screen.
		if (IsRunning && !pauseScreen.IsOpen)
			GUIScreenManager.PushScreen(pauseScreen);
	}

	protected override void OnResumeMission()
	{
		// Pops the top screen only while the pause screen is open, so a resume without a pause
		// leaves the stack alone.
		if (GUIScreen.Get<GUIScreen_GamePause>().IsOpen)
			GUIScreenManager.PopScreen();
	}

	protected override void OnPlayerKilled()
	{
		if (IsRunning)
			Finish();
	}
}

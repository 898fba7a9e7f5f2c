using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-run screen: the HUD pieces, the camera following the player, touches driving the player
/// (press to jump, hold to flip) and back pausing the run.
/// </summary>
public class GUIScreen_Game : GUIScreen
{
	public CameraTargetSettings cameraTargetSettings;

	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		currentTarget.Copy(initialTarget);

		if (cameraTargetSettings != null)
			currentTarget.ApplySettings(cameraTargetSettings);

		if (Player.Instance)
			currentTarget.pos = Player.Instance.transform.position;

		return true;
	}

	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);

		if (Player.Instance && Mission.Instance && Mission.Instance.IsRunning)
			Player.Instance.SetPressed(isPressed);
	}

	public override bool OnBack()
	{
		if (Mission.Instance && Mission.Instance.IsRunning)
		{
			Mission.Instance.Pause();
			return true;
		}

		return false;
	}

	public override void OnClosing()
	{
		base.OnClosing();

		if (Player.Instance)
			Player.Instance.SetPressed(false);
	}

	/// <summary>
	/// Without pieces set on the screen, the run's HUD pieces are used (looked up once every piece
	/// of the scene is awake).
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();

		if (pieces == null || pieces.Length == 0)
		{
			List<GUIPiece> hudPieces = new List<GUIPiece>();
			AddPiece<GUIPiece_GameScore>(hudPieces);
			AddPiece<GUIPiece_GameCoinCount>(hudPieces);
			AddPiece<GUIPiece_GameDistance>(hudPieces);
			AddPiece<GUIPiece_GamePauseToggle>(hudPieces);
			AddPiece<GUIPiece_GameNotification>(hudPieces);
			AddPiece<GUIPiece_GameBooster>(hudPieces);
			AddPiece<GUIPiece_GameChallengeList>(hudPieces);
			AddPiece<GUIPiece_GameProp>(hudPieces);
			pieces = hudPieces.ToArray();
		}
	}

	static void AddPiece<T>(List<GUIPiece> hudPieces) where T : GUIPiece
	{
		T piece = GUIPiece.Get<T>();

		if (piece)
			hudPieces.Add(piece);
	}
}

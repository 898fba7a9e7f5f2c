using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The title screen over the world: its menu (GUIPiece_TitleCenter) leads to the other screens
/// and a tap anywhere else starts the mission. The camera eases to the mission start framed by
/// cameraTargetSettings.
/// </summary>
public class GUIScreen_Title : GUIScreen
{
	public const string HubVisitedKey = "hub_visited";

	public CameraTargetSettings cameraTargetSettings;
	public GoEaseType cameraEaseType = GoEaseType.SineOut;
	public float cameraEaseDuration = 0.5f;
	public bool enableWorldHub = true;
	public GUIButton GradeAwardButton;

	/// <summary>
	/// The hint to the world hub shows on the open title until the player has been to the hub.
	/// </summary>
	public bool ShouldShowHubHint
	{
		get { return enableWorldHub && IsOpen && !IsTransitioning && SaveGameManager.GetProperty(HubVisitedKey) != 1; }
	}

	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		currentTarget.Copy(initialTarget);
		currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, cameraEaseDuration);
		if (Mission.Instance)
		{
			currentTarget.pos = MathUtils.Ease(initialTarget.pos, Mission.Instance.StartPos, cameraEaseType, elapsedTime, cameraEaseDuration);
		}
		return true;
	}

	public override void OnOpening()
	{
		// The title's own menu and its gift bag buttons show with it when no piece list was laid out for it.
		if (pieces == null || pieces.Length == 0)
		{
			List<GUIPiece> titlePieces = new List<GUIPiece>();
			foreach (GUIPiece piece in new GUIPiece[] { GUIPiece.Get<GUIPiece_TitleCenter>(), GUIPiece.Get<GUIPiece_GiftBagButton>() })
			{
				if (piece)
				{
					titlePieces.Add(piece);
				}
			}
			pieces = titlePieces.ToArray();
		}
		base.OnOpening();
		GUIPiece.Get<GUIPiece_HubScreenBackground>().Hide();
		GradeAwardButton.Clicked += OnGradeAwardButtonClicked;
		// The first opening on a new calendar day advances the login rewards; the novice panel shows while
		// today's reward is unclaimed, and hides with the title.
		GUIPiece.Get<GUIPiece_NoviceAward>().CheckLogin();
	}

	public override void OnClosing()
	{
		base.OnClosing();
		GradeAwardButton.Clicked -= OnGradeAwardButtonClicked;
		GUIPiece.Get<GUIPiece_NoviceAward>().Hide();
	}

	void OnGradeAwardButtonClicked(GUIButton button)
	{
		GUIPiece.Get<GUIPiece_SuperGift>().Show(string.Empty);
	}

	/// <summary>
	/// A tap that reaches no button starts the mission, through the video booster offer when the
	/// lucky view is on.
	/// </summary>
	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);
		if (isPressed || !IsOpen || IsTransitioning || GUIScreenManager.IsBlocked || !Mission.Instance)
		{
			return;
		}
		GUIPiece_Yodo1Video videoPiece = GUIPiece.Get<GUIPiece_Yodo1Video>();
		if (videoPiece && videoPiece.IsShowing)
		{
			return;
		}
		if (videoPiece)
		{
			videoPiece.ResetVideoValue();
		}
		if (videoPiece && Yodo1SDKManager.instance.IsOpenLuckyView)
		{
			videoPiece.Show(string.Empty);
		}
		else
		{
			Mission.Instance.Begin();
		}
	}

	public override bool OnBack()
	{
		Yodo1SDKManager.instance.ShowExitGame();
		return true;
	}
}

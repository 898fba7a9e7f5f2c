/*
 * Shows the loading screen before a run. It fills a booster list the player may pick one booster
 * from and eases the camera toward the mission start. OnUpdate detects the moment loading
 * completes, stamps the camera time and starts a coroutine. After a few frames, the coroutine
 * fades in and invokes GameLoaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
public class GUIScreen_GameLoad : GUIScreen
{
	public CameraTargetSettings cameraTargetSettings;
	public GoEaseType cameraEaseType = GoEaseType.SineOut;		// From loading to ready
	public float cameraEaseDuration = 0.5f;
	public GoEaseType threatCameraEaseType = GoEaseType.Linear;		// From ready to go
	public GUITransition boosterListTransition;
	public GUIElementList boosterList;
	public System.Action GameLoaded;
	
	private bool m_hasSelectedBooster = false;
	private bool m_hasLoaded = false;
	/// <summary>
	/// Written on every camera update so OnUpdate can copy it into m_loadedCameraElapsedTime at the
	/// moment loading completes.
	/// </summary>
	private float m_lastCameraElapsedTime = 0.0f;
	private float m_loadedCameraElapsedTime = 0.0f;
	/// <summary>
	/// Frames RunGameLoadedCallback waits before fading in.
	/// </summary>
	int loadFrameWaitCount = 5;


	public override bool AllowFlipCommentatorHorizontal
	{
		get
		{
			return true;    // All locations are now designed so we allow horizontal flips.
		}
	}
	
	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		m_lastCameraElapsedTime = elapsedTime;
		Vector3 initialPos = Mission.Instance.StartPos;
		Vector3 toPos = initialPos + (Vector3)Mission.Instance.initialCameraOffset;
		// Until loading completes, and always in multiplayer, the camera aims at start plus
		// offset. Afterwards, it eases from that point back to the start over the spawn delay,
		// timed from the load moment.
		if (!m_hasLoaded || Mission.Instance.IsMultiplayer)
		{
			initialPos = toPos;
		}
		else
		{
			StartingMount currentStartingMount = Mission.Instance.GetCurrentStartingMount();
			initialPos = MathUtils.Ease(toPos, initialPos, threatCameraEaseType, (elapsedTime - m_loadedCameraElapsedTime), currentStartingMount.playerSpawnDelay);
		}
			
		currentTarget.Copy(initialTarget);
		currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, cameraEaseDuration);
		// The final position eases from the initial target over cameraEaseDuration. For example,
		// at 0.25 of 0.5, it is SineOut halfway along.
		currentTarget.pos = MathUtils.Ease(initialTarget.pos, initialPos, cameraEaseType, elapsedTime, cameraEaseDuration);
		
		return true;
	}
	
	public override void OnOpening()
	{
		base.OnOpening();

		m_hasLoaded = false;	

		boosterList.ClearElements();
		if (Mission.Instance.startingBoosters.Count > 0)
		{
			foreach (Item_Booster booster in Mission.Instance.startingBoosters)
			{
				// Only usable boosters with stock are listed, and the coin magnet is always left
				// out.
				if (booster.CanUse && booster.CurrentCount > 0)
				{
					if(booster.name.Equals("Item_Booster_CoinMagnet", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					GUIElement_GameBooster element = boosterList.AddElement<GUIElement_GameBooster>();
					element.BoosterItem = booster;
					// The handler is assigned rather than added.
					element.button.Clicked = OnBoosterButtonClicked;
				}
			}
		}
		
		// The list only slides in when at least one booster qualifies.
		if (boosterList.ElementCount > 0)
		{
			m_hasSelectedBooster = false;
			boosterList.UpdateElementPositions();
			boosterListTransition.Show();
		}
		
		GUIPiece.Get<GUIPiece_HubScreenBackground>().Hide();
	}
	
	public override void OnClosing()
	{
		base.OnClosing();
		
		// The coroutine is stopped by name, which matches the string form used to start it.
		StopCoroutine("RunGameLoadedCallback");
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		// This fires once per opening, as soon as the transition is over and a Location exists.
		if (!IsTransitioning && Location.Instance && !m_hasLoaded)
		{
			StartCoroutine("RunGameLoadedCallback");
			m_hasLoaded = true;
			m_loadedCameraElapsedTime = m_lastCameraElapsedTime;
		}
	}
	
	private IEnumerator RunGameLoadedCallback()
	{
		for(int i = 0; i  < loadFrameWaitCount; i++)
		{
			yield return null;
		}

		Singleton<ScreenTransitionManager>.Instance.FadeIn();
		
		GameLoaded();
	}
	
	private void OnBoosterButtonClicked(GUIButton button)
	{
		// Only the first click counts; later clicks do nothing.
		if (!m_hasSelectedBooster)
		{
			GUIElement_GameBooster booster = boosterList.FindElement<GUIElement_GameBooster>(e => e.button == button);
			
			Mission.Instance.SelectStartingBooster(booster.BoosterItem);
			boosterListTransition.Hide();
			
			m_hasSelectedBooster = true;

			Yodo1SDKManager.EventWithJson("USE_ITEM_BEGIN", booster.BoosterItem.DisplayName);
			GUIPiece.Get<GUIPiece_GameProp>().UseTarget(booster.BoosterItem);
		}
	}

	/// <summary>
	/// When the flag is true, this grants and saves a SuperBlueBoost, selects every starting
	/// booster with that name, and closes the list as if a choice had been made.
	/// </summary>
	public  void SetVideoBufferBooster(bool hasBuffer)
	{
		if (hasBuffer) {
			SaveGameManager.AddRewardItem("Item_Booster_SuperBlueBoost", 1, string.Empty);
			SaveGameManager.Save();
			foreach (Item_Booster booster in Mission.Instance.startingBoosters)
			{
				if(booster.name.Equals("Item_Booster_SuperBlueBoost", StringComparison.OrdinalIgnoreCase))
				{
					Mission.Instance.SelectStartingBooster(booster);
				}
			}
			boosterListTransition.Hide();
			m_hasSelectedBooster = true;
		}
	}
}

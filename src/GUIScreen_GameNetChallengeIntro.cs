/*
 * Plays the multiplayer challenge intro. While the screen is open, it eases time toward a stop and
 * flashes the challenge once after a short delay. When it closes, it plays a random begin sound,
 * restores normal speed and swaps the name and attention pieces back for the powerup piece.
 */
using UnityEngine;
using System;

public class GUIScreen_GameNetChallengeIntro : GUIScreen
{
   			
	public Sound[] beginSounds;
	
	private float m_initialTimeScale = 0.0f;
	private bool m_hasFlashedChallenge = false;	

	public float timeTransitionDuration = 0.5f;
	public float flashChallengeDelay = 0.2f;
	public float flashSpeedScaleMax = 1.6f;
	
	public float TotalShowDuration
	{
		// The flash delay plus the flash audio's length at the current speed scale.
		get	{ return flashChallengeDelay + GUIPiece.Get<GUIPiece_GameNetChallenge>().CalculateFlashAudioDuration(FlashSpeedScale); }
	}
	
	private float FlashSpeedScale
	{
		get	
		{ 
			if (Mission.Instance is Mission_MultiplayerChallengeAttack)
			{
				float eTime = Singleton<NetClient>.Instance.ClientBlackboard.GetElapsedMissionTime();
				// For example, halfway through gameDuration, alpha is 0.5 and the scale is Lerp(1,
				// 1.6, 0.5) = 1.3; Clamp01 keeps it at most 1.6.
				float alpha = eTime / (Mission.Instance as Mission_MultiplayerChallengeAttack).gameDuration;
				return Mathf.Lerp(1.0f, flashSpeedScaleMax, Mathf.Clamp01(alpha));
			}
			return 1.0f;
		}
	}
	
	public override void OnOpening()
	{
		base.OnOpening();
		
		GUIPiece.Get<GUIPiece_GameNetChallenge>().ShowAttention();
		GUIPiece.Get<GUIPiece_GameNetPoints>().ShowNames();
		GUIPiece.Get<GUIPiece_GamePowerup>().Hide();
		
		m_hasFlashedChallenge = false;
		
		// Captured at opening so OnUpdate eases from this speed.
		m_initialTimeScale = Time.timeScale;
		TimeScaleManager.SetTimeScale("mp_challenge_intro", m_initialTimeScale);		
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
	}
		
	public override void OnClosing()
	{
		base.OnClosing();
		
		if (beginSounds.Length > 0)
		{
			// The upper bound of Random.Range over ints is excluded, so every index is valid.
			Sound beginSound = beginSounds[UnityEngine.Random.Range(0, beginSounds.Length)];
			SoundManager.Instance.PlaySound(beginSound, SoundGroup.UI);
		}
		
		TimeScaleManager.SetTimeScale("mp_challenge_intro", 1.0f);
		
		GUIPiece.Get<GUIPiece_GameNetChallenge>().HideAttention();
		GUIPiece.Get<GUIPiece_GameNetPoints>().HideNames();
		GUIPiece.Get<GUIPiece_GamePowerup>().Show(string.Empty);
	}
	
	public override void OnClosed()
	{
		base.OnClosed();
	}
	
	public override void OnUpdate()
	{
		// With an initial scale of 1 and duration 0.5, at 0.25 the scale is 1 - sin(π/4) ≈ 0.29,
		// and from 0.5 on it is 0.
		TimeScaleManager.SetTimeScale("mp_challenge_intro", m_initialTimeScale - Mathf.Sin((Mathf.Min(m_initialTimeScale, TimeSinceOpen / timeTransitionDuration) * Mathf.PI * 0.5f)));
			
		// The flag makes the flash happen once per opening.
		if (!m_hasFlashedChallenge && TimeSinceOpen >= flashChallengeDelay)
		{
			GUIPiece.Get<GUIPiece_GameNetChallenge>().Flash(FlashSpeedScale);
			m_hasFlashedChallenge = true;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
} // end GUIScreen_GameNetChallengeIntro

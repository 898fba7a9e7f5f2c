/*
 * Drives the HUD panel for a timed challenge. SetChallenge resets the panel for a new challenge
 * and shows an attention banner, which Unity's Invoke hides after attentionShowDuration. The
 * caller passes UpdateTimer a remaining-time ratio. At zero or below, it swaps to the fail sprite
 * and starts a strikeout tween that widens once per challenge. ShowChallengePoints pops up the
 * awarded points, and every frame the pause overlay follows whether the pause screen is open.
 */
using UnityEngine;

public class GUIPiece_GameChallengeAttack : GUIPiece
{
	public GUIElement_GameChallenge challengeElement;

	public GUITransition challengeTransition;

	public GUITransition attentionTransition;

	public GUITransition pauseTransition;

	[Header("Timer")]
	public UISprite timerSprite;

	public UISprite timerFailSprite;

	[Header("Fail")]
	public UISprite failStrikeoutSprite;

	[Header("Score")]
	public UILabel scoreLabel;

	[Header("Sounds")]
	public Sound tickingSound;

	public Sound completedSound;

	public Sound timeoutSound;

	public Sound failedSound;

	public float attentionShowDuration = 3f;

	public float tickingSoundDelay = 2.5f;

	public int failStrikeoutWidth = 1200;

	public float failStrikeoutDuration = 0.25f;

	public void SetChallenge(Challenge challenge)
	{
		challengeElement.Challenge = challenge;
		challengeTransition.Show();
		scoreLabel.enabled = false;
		timerSprite.fillAmount = 1f;
		timerFailSprite.enabled = false;
		failStrikeoutSprite.gameObject.SetActive(value: false);
		attentionTransition.Show();
		// Cancelling first means a second SetChallenge restarts the countdown instead of leaving
		// an earlier hide pending.
		CancelInvoke("HideAttention");
		Invoke("HideAttention", attentionShowDuration);
	}

	public void ShowChallengePoints(int points)
	{
		scoreLabel.text = string.Format("+{0:N0}", points);
		scoreLabel.enabled = true;
		// Scale is reset and older tweens are killed so back-to-back awards each punch from 1
		// rather than compounding; 1500 points reads "+1,500" where the culture groups with
		// commas.
		scoreLabel.transform.localScale = Vector3.one;
		Go.killAllTweensWithTarget(scoreLabel.transform);
		Go.to(scoreLabel.transform, 0.5f, new GoTweenConfig().setEaseType(GoEaseType.Punch).scale(1.25f));
	}

	public void HideChallenge()
	{
		challengeTransition.Hide();
	}

	public void HideAttention()
	{
		// HideAttention can also be called directly, so any timed call still queued is dropped.
		CancelInvoke("HideAttention");
		attentionTransition.Hide();
	}

	public void UpdateTimer(float ratio)
	{
		if (ratio > 0f)
		{
			timerSprite.fillAmount = ratio;
			timerFailSprite.enabled = false;
			timerSprite.enabled = true;
			return;
		}
		timerFailSprite.enabled = true;
		timerSprite.enabled = false;
		// The activeSelf check starts the strikeout only once; later ticks at or below zero leave
		// the running tween alone until SetChallenge deactivates the sprite again.
		if (!failStrikeoutSprite.gameObject.activeSelf)
		{
			failStrikeoutSprite.gameObject.SetActive(value: true);
			failStrikeoutSprite.width = failStrikeoutSprite.minWidth;
			Go.killAllTweensWithTarget(failStrikeoutSprite);
			// Width grows from minWidth to failStrikeoutWidth (1200 by default) over
			// failStrikeoutDuration (0.25 by default).
			Go.to(failStrikeoutSprite, failStrikeoutDuration, new GoTweenConfig().intProp("width", failStrikeoutWidth));
		}
	}

	protected override void OnHiding()
	{
		base.OnHiding();
		challengeTransition.Hide();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		pauseTransition.SetVisible(GUIScreen.Get<GUIScreen_GamePause>().IsOpen);
	}
}

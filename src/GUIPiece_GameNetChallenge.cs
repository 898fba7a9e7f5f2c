using UnityEngine;

/// <summary>
/// Multiplayer challenge banner: an attention frame, and a flash whose sounds play faster as the
/// match goes on.
/// </summary>
public class GUIPiece_GameNetChallenge : GUIPiece
{
	public GUITransition attentionTransition;
	public GUITransition flashTransition;
	public Sound[] flashSounds;

	/// <summary>
	/// Unscaled length of the flash sounds in seconds.
	/// </summary>
	public float flashAudioDuration = 1.0f;

	public float CalculateFlashAudioDuration(float speedScale)
	{
		return speedScale > 0.0f ? flashAudioDuration / speedScale : flashAudioDuration;
	}

	public void Flash(float speedScale)
	{
		flashTransition.Show();

		if (flashSounds != null && flashSounds.Length > 0)
			SoundManager.Instance.PlaySound(flashSounds[Random.Range(0, flashSounds.Length)], SoundGroup.UI);

		CancelInvoke("EndFlash");
		Invoke("EndFlash", CalculateFlashAudioDuration(speedScale));
	}

	void EndFlash()
	{
		flashTransition.Hide();
	}

	public void ShowAttention()
	{
		attentionTransition.Show();
	}

	public void HideAttention()
	{
		attentionTransition.Hide();
	}
}

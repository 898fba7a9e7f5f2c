using System.Collections;
using UnityEngine;

/// <summary>
/// The first-run hints during a run. Step is where the player is in the tutorial; it is kept in the
/// save game. A hint is a translated message shown in messageLabel for a while.
/// </summary>
public class Yodo1TutorialManager : Singleton<Yodo1TutorialManager>
{
	public enum Yodo1TutorialStep
	{
		Yodo1TutorialStep_0,
		Yodo1TutorialStep_Jump,
		Yodo1TutorialStep_Rotate,
		Yodo1TutorialStep_RotateDone,
		Yodo1TutorialStep_EAGLE_ING,
		Yodo1TutorialStep_Up_Down_Left_Right
	}

	private const string TimeScaleRequestId = "yodo1_tutorial";

	public static Yodo1TutorialStep Step;

	public UILabel messageLabel;

	private Coroutine m_hideCoroutine;

	/// <summary>
	/// The tutorial runs until the player has passed its last step.
	/// </summary>
	public bool ifShowYodo1Tutorial()
	{
		return Step <= Yodo1TutorialStep.Yodo1TutorialStep_Up_Down_Left_Right;
	}

	public void NextStep()
	{
		Step = Step + 1;
	}

	/// <summary>
	/// Shows the translated term for duration seconds of real time; pauseGame stops game time
	/// while it shows.
	/// </summary>
	public void ShowTutorialMessage(string term, float duration, bool pauseGame)
	{
		if (m_hideCoroutine != null)
		{
			StopCoroutine(m_hideCoroutine);
			m_hideCoroutine = null;
		}

		if (messageLabel != null)
		{
			messageLabel.text = GUIUtils.GetTermTranslation(term);
			messageLabel.gameObject.SetActive(true);
		}

		if (pauseGame)
		{
			TimeScaleManager.SetTimeScale(TimeScaleRequestId, 0f);
		}

		m_hideCoroutine = StartCoroutine(HideAfter(duration));
	}

	/// <summary>
	/// Hides the message and lets game time run again.
	/// </summary>
	public void RelaseAndHideTutorialMessage()
	{
		if (m_hideCoroutine != null)
		{
			StopCoroutine(m_hideCoroutine);
			m_hideCoroutine = null;
		}

		if (messageLabel != null)
		{
			messageLabel.gameObject.SetActive(false);
		}

		TimeScaleManager.SetTimeScale(TimeScaleRequestId, 1f);
	}

	protected override void Awake()
	{
		base.Awake();

		if (messageLabel != null)
		{
			messageLabel.gameObject.SetActive(false);
		}
	}

	private IEnumerator HideAfter(float duration)
	{
		yield return new WaitForRealtimeSeconds(duration);
		m_hideCoroutine = null;
		RelaseAndHideTutorialMessage();
	}
}

using UnityEngine;

/// <summary>
/// The run's score and the current stunt combo; the combo window shows while a combo is going.
/// </summary>
public class GUIPiece_GameScore : GUIPiece
{
	public UILabel scoreLabel;
	public UILabel comboLabel;
	public GUITransition comboTransition;
	public GameObject videoBufferComboObject;

	int m_lastScore = -1;
	int m_lastCombo = -1;

	/// <summary>
	/// Shows or hides the mark of the full combo a watched video grants.
	/// </summary>
	public void SetVideoBufferComboMax(bool hasVideoBufferComboMax)
	{
		videoBufferComboObject.SetActive(hasVideoBufferComboMax);
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		m_lastScore = -1;
		m_lastCombo = -1;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (!Mission.Instance)
			return;

		int score = Mission.Instance.Score;

		if (score != m_lastScore)
		{
			scoreLabel.text = score.ToString("N0");
			m_lastScore = score;
		}

		int combo = StuntManager.Instance ? StuntManager.Instance.Combo : 1;

		if (combo != m_lastCombo)
		{
			comboLabel.text = "x" + combo;
			comboTransition.SetVisible(combo > 1);
			m_lastCombo = combo;
		}
	}
}

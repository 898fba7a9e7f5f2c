using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's score and the current stunt combo; the combo window shows while a combo is going. Each
/// scored stunt pops up its name and points, pushing the earlier ones up.
/// </summary>
public class GUIPiece_GameScore : GUIPiece
{
	public UILabel scoreLabel;
	public UILabel comboLabel;
	public GUITransition comboTransition;
	public GameObject videoBufferComboObject;
	public GUIGameScoreStunt stuntPrefab;
	public int stuntSpacing = 60;

	int m_lastScore = -1;
	int m_lastCombo = -1;
	List<GUIGameScoreStunt> m_stunts = new List<GUIGameScoreStunt>();
	List<GUIGameScoreStunt> m_freeStunts = new List<GUIGameScoreStunt>();

	/// <summary>
	/// Shows or hides the mark of the full combo a watched video grants.
	/// </summary>
	public void SetVideoBufferComboMax(bool hasVideoBufferComboMax)
	{
		videoBufferComboObject.SetActive(hasVideoBufferComboMax);
	}

	/// <summary>
	/// The stunt manager's points have the combo applied; the popup shows the stunt's own points
	/// and multiplies them by the combo as it fades.
	/// </summary>
	void OnStuntScored(int points, string description, int combo)
	{
		foreach (GUIGameScoreStunt shown in m_stunts)
			shown.AnimateMoveUp(stuntSpacing);

		GUIGameScoreStunt stunt = m_freeStunts.Count > 0 ? m_freeStunts[m_freeStunts.Count - 1] : Instantiate(stuntPrefab, transform);
		m_freeStunts.Remove(stunt);
		m_stunts.Add(stunt);
		stunt.FinishedAnimating = OnStuntFinished;
		stunt.transform.localPosition = Vector3.zero;
		stunt.gameObject.SetActive(true);
		stunt.Setup(points / combo, combo, description, Player.Instance && Player.Instance.IgnitionLevel != FlamePowerup.Level.None, null);
		stunt.AnimateAddPoints();
	}

	void OnStuntFinished(GUIGameScoreStunt stunt)
	{
		stunt.gameObject.SetActive(false);
		m_stunts.Remove(stunt);
		m_freeStunts.Add(stunt);
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		m_lastScore = -1;
		m_lastCombo = -1;
		if (StuntManager.Instance)
			StuntManager.Instance.StuntScored += OnStuntScored;
	}

	protected override void OnHiding()
	{
		base.OnHiding();
		if (StuntManager.Instance)
			StuntManager.Instance.StuntScored -= OnStuntScored;
		while (m_stunts.Count > 0)
			OnStuntFinished(m_stunts[0]);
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

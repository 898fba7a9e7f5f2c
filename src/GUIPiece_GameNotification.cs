using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Run notifications: the next target score to beat (friends, personal best, medals) and a warning
/// while the threat is close behind the player.
/// </summary>
public class GUIPiece_GameNotification : GUIPiece
{
	public GUITransition targetTransition;
	public UILabel targetNameLabel;
	public UILabel targetScoreLabel;
	public UISprite targetIconSprite;

	public GUITransition threatVisibleTransition;
	public float threatVisibleDistance = 15.0f;

	List<TargetScore> m_targetScores = new List<TargetScore>();

	/// <summary>
	/// Targets in the order to beat them (nearest first).
	/// </summary>
	public void SetTargetScores(List<TargetScore> targetScores)
	{
		m_targetScores = new List<TargetScore>(targetScores);
		ShowNextTarget();
	}

	public void ClearTargetScores()
	{
		m_targetScores.Clear();
		targetTransition.Hide();
	}

	void ShowNextTarget()
	{
		if (m_targetScores.Count == 0)
		{
			targetTransition.Hide();
			return;
		}

		TargetScore target = m_targetScores[0];
		targetNameLabel.text = target.DisplayName;
		targetScoreLabel.text = target.Score.ToString("N0");

		if (!string.IsNullOrEmpty(target.IconName))
			targetIconSprite.spriteName = target.IconName;

		targetTransition.Show();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (!Mission.Instance || !Mission.Instance.IsRunning)
			return;

		if (m_targetScores.Count > 0 && Mission.Instance.Score > m_targetScores[0].Score)
		{
			m_targetScores.RemoveAt(0);
			ShowNextTarget();
		}

		bool isThreatVisible = Threat.Instance && Player.Instance && Player.Instance.transform.position.x - Threat.Instance.transform.position.x < threatVisibleDistance;

		if (isThreatVisible != threatVisibleTransition.IsShowing)
			threatVisibleTransition.SetVisible(isThreatVisible);
	}
}

/*
 * Fills one rank-up objective row. Setup chooses one of three layouts by objective type: medal
 * objectives use the medal container, starting-mount objectives use the star-count container, and
 * any other objective uses the plain description label. Each layout applies the complete or normal
 * label theme from IsComplete. Setup then fills the reward area. Objectives with zero RewardStars
 * show the reward icon container when a Reward is present. Objectives with reward stars show the
 * star only once complete. Rows can be reused, because every call sets the visibility of each
 * container.
 */
using UnityEngine;

public class GUIElement_RankUpObjective : GUIElement_Base
{
	public UIWidget background;
	public UISprite icon;
	public UILabel descriptionLabel;
	public GUILabelTheme descriptionNormalTheme;
	public GUILabelTheme descriptionCompleteTheme;
	public UIWidget fadeWidget;

	[Header("Medal objective")]
	public GameObject medalObjectiveContainer;
	public UISprite medalIcon;
	public UILabel medalNameLabel;
	public UILabel medalMissionNameLabel;
	public string medalMissionNameTerm = "ON_MISSION_NAME";

	[Header("Star count objective")]
	public GameObject starCountObjectiveContainer;
	public UILabel starCountLabel;
	public UILabel starCountMissionLabel;
	public string starCountMissionTerm = "ON_MISSION_NAME";

	[Header("Reward star")]
	public GameObject starContainer;
	public UISprite starSprite;
	public UISprite starGlowSprite;
	public UISprite starBackgroundSprite;

	[Header("Reward")]
	public GameObject rewardContainer;
	public UIWidget rewardIconSprite;
	public UISprite rewardIconBackgroundSprite;

	//Private
	private IObjective m_objective;

	public IObjective Objective
	{
		get { return m_objective; }
	}

	public void Setup(IObjective objective)
	{
		
		m_objective = objective;

		// An empty IconName leaves the sprite from the previous setup in place; the medal branch
		// below overrides it anyway.
		if (!string.IsNullOrEmpty(m_objective.IconName))
		{
			icon.spriteName = m_objective.IconName;
		}

	 if (m_objective is MissionMedal)
		{
			medalObjectiveContainer.SetActive(true);
			starCountObjectiveContainer.SetActive(false);
			descriptionLabel.enabled = false;

			MissionMedal medal = m_objective as MissionMedal;

			// For medals the main icon shows the mission, while medalIcon shows the medal itself.
			icon.spriteName = medal.mission.IconName;

			medalIcon.spriteName = m_objective.IconName;

			GUIUtils.SetTerm(medalNameLabel, medal.Description);
			UILabelExtension.ApplyTheme(medalNameLabel, objective.IsComplete ? descriptionCompleteTheme : descriptionNormalTheme);

			// The mission name line is hidden when the medal belongs to the current mission
			// (Mission.Instance).
			if (Mission.Instance.name == medal.mission.name)
			{
				medalMissionNameLabel.enabled = false;
			}
			else
			{
				medalMissionNameLabel.enabled = true;
				// The localized mission display name fills the medalMissionNameTerm template.
				GUIUtils.SetTerm(medalMissionNameLabel, medalMissionNameTerm, GUIUtils.GetTermTranslation(medal.mission.DisplayName));
			}
		}
		else if (m_objective is MissionStartingMount)
		{
			starCountObjectiveContainer.SetActive(true);
			medalObjectiveContainer.SetActive(false);
			descriptionLabel.enabled = false;
			
			 MissionStartingMount starObjective = m_objective as MissionStartingMount;
			
			// Shows the number of stars required.
			starCountLabel.text = starObjective.requiredStars.ToString();
			GUIUtils.SetTerm(starCountMissionLabel, starCountMissionTerm, GUIUtils.GetTermTranslation(starObjective.mission.DisplayName));
			
			UILabelExtension.ApplyTheme(starCountMissionLabel, objective.IsComplete ? descriptionCompleteTheme : descriptionNormalTheme);
		}
		else
		{
			medalObjectiveContainer.SetActive(false);
			starCountObjectiveContainer.SetActive(false);

         // Unlike the other branches, the description is written as raw text, not through SetTerm.
         descriptionLabel.text = m_objective.Description;
			descriptionLabel.enabled = true;
			UILabelExtension.ApplyTheme(descriptionLabel, objective.IsComplete ? descriptionCompleteTheme : descriptionNormalTheme);
		}

		// Objectives that grant no stars may show an item reward instead.
		if (m_objective.RewardStars == 0)
		{
			starContainer.SetActive(false);

			if (m_objective.Reward)
			{
				rewardContainer.SetActive(true);
				// Reparents the reward icon and resets its transform, so it sits centred and
				// unscaled in its container. It is drawn only once the objective is complete.
				rewardIconSprite.transform.parent = rewardContainer.transform;
				rewardIconSprite.transform.localPosition = Vector3.zero;
				rewardIconSprite.transform.localRotation = Quaternion.identity;
				rewardIconSprite.transform.localScale = Vector3.one;
				rewardIconSprite.enabled = m_objective.IsComplete;
			}
			else
			{
				rewardContainer.SetActive(false);
			}
		}
		else
		{
			rewardContainer.SetActive(false);

			// The star is reparented and reset in the same way, and it is shown only for completed
			// objectives.
			if (m_objective.IsComplete)
			{
				starSprite.gameObject.SetActive(true);
				starSprite.transform.parent = starContainer.transform;
				starSprite.transform.localPosition = Vector3.zero;
				starSprite.transform.localRotation = Quaternion.identity;
				starSprite.transform.localScale = Vector3.one;
				starSprite.enabled = true;
				starContainer.SetActive(true);
			}
			else
			{
				starContainer.SetActive(false);
			}
		}
		
	}
}

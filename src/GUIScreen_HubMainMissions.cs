using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map: browse the main missions, buy or try a locked one, and travel to or start the
/// selected one.
/// </summary>
public class GUIScreen_HubMainMissions : GUIScreen_HubMain
{
	public GUIButton startButton;
	public GUIButton nextMissionButton;
	public GUIButton previousMissionButton;
	public UILabel missionNameLabel;
	public UISprite missionIconSprite;
	public UILabel missionStarsLabel;

	Mission m_currentMission;

	public Mission CurrentMission
	{
		get
		{
			if (!m_currentMission)
				m_currentMission = MissionManager.Instance.CurrentMainMission;

			return m_currentMission;
		}
	}

	List<Mission> Missions
	{
		get { return MissionManager.Instance.mainMissions; }
	}

	/// <summary>
	/// A locked mission can be played while trial runs are left.
	/// </summary>
	bool IsPlayable(Mission mission)
	{
		return mission.Unlocked || SaveGameManager.GetTryMapCount(mission.name) > 0;
	}

	public void SelectMission(Mission mission)
	{
		if (!mission)
			return;

		m_currentMission = mission;

		if (IsOpen)
			Refresh();
	}

	/// <summary>
	/// Goes to the selected mission's title; when it is already loaded the hub simply closes.
	/// </summary>
	public void TravelToCurrentMission()
	{
		Mission mission = CurrentMission;

		if (!mission)
			return;

		if (Mission.Instance && Mission.Instance.name == mission.name)
			GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
		else
			MissionManager.Instance.SelectMainMission(mission, false);
	}

	/// <summary>
	/// Starts a run on the selected mission, travelling there first if needed.
	/// </summary>
	public void StartGame()
	{
		Mission mission = CurrentMission;

		if (!mission || !IsPlayable(mission))
			return;

		if (Mission.Instance && Mission.Instance.name == mission.name)
			Mission.Instance.Begin();
		else
			MissionManager.Instance.SelectMainMission(mission, true);
	}

	/// <summary>
	/// Called once the selected mission has been bought.
	/// </summary>
	public void UnlockMission()
	{
		CurrentMission.IsNew = true;
		Refresh();
	}

	public void OnChangeGiftState()
	{
		if (IsOpen)
			Refresh();
	}

	void Refresh()
	{
		Mission mission = CurrentMission;

		if (!mission)
			return;

		GUIUtils.SetTerm(missionNameLabel, mission.DisplayName);
		missionIconSprite.spriteName = mission.iconName;
		missionStarsLabel.text = mission.CurrentStars + "/" + mission.MaxStars;
		startButton.IsDisabled = !IsPlayable(mission);

		bool useAndroidButtons = Yodo1SDKManager.instance.IsOpenThirdPay;
		GUIPiece buyPiece = useAndroidButtons ? (GUIPiece)GUIPiece.Get<GUIPiece_HubMissionAndroidButtons>() : GUIPiece.Get<GUIPiece_HubMissionButtons>();

		if (buyPiece)
		{
			if (mission.Unlocked)
			{
				if (buyPiece.IsShowing)
					buyPiece.Hide();
			}
			else
			{
				// Shown again so it picks up the newly selected mission.
				if (buyPiece.IsShowing)
					buyPiece.SnapHide();

				buyPiece.Show(name);
			}
		}
	}

	void SelectByOffset(int offset)
	{
		List<Mission> missions = Missions;

		if (missions.Count == 0)
			return;

		int index = Mathf.Max(0, missions.IndexOf(CurrentMission));
		index = (index + offset + missions.Count) % missions.Count;
		SelectMission(missions[index]);
	}

	void OnButtonClicked(GUIButton button)
	{
		if (button == startButton)
			StartGame();
		else if (button == nextMissionButton)
			SelectByOffset(1);
		else if (button == previousMissionButton)
			SelectByOffset(-1);
	}

	public override void OnOpening()
	{
		base.OnOpening();

		startButton.Clicked += OnButtonClicked;
		nextMissionButton.Clicked += OnButtonClicked;
		previousMissionButton.Clicked += OnButtonClicked;

		Refresh();
	}

	public override void OnClosing()
	{
		base.OnClosing();

		startButton.Clicked -= OnButtonClicked;
		nextMissionButton.Clicked -= OnButtonClicked;
		previousMissionButton.Clicked -= OnButtonClicked;

		GUIPiece.Get<GUIPiece_HubMissionButtons>().Hide();
		GUIPiece.Get<GUIPiece_HubMissionAndroidButtons>().Hide();
	}
}

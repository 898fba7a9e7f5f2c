using UnityEngine;

/// <summary>
/// The game's title banner over the hub. Its try label shows how many trial runs of the current
/// map are left, and hides when none are.
/// </summary>
public class Title : MonoBehaviour
{
	public static Title Instance { get; private set; }

	public UILabel tryLabel;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public static void Show(bool checkTryLabel)
	{
		if (Instance == null)
		{
			return;
		}
		Instance.gameObject.SetActive(true);
		if (checkTryLabel)
		{
			Instance.CheckTryLabelStatus();
		}
	}

	public static void Hide()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.gameObject.SetActive(false);
	}

	public void CheckTryLabelStatus()
	{
		if (tryLabel == null)
		{
			return;
		}
		GUIScreen_HubMainMissions hubMainMissions = GUIScreen.Get<GUIScreen_HubMainMissions>();
		Mission mission = hubMainMissions != null ? hubMainMissions.CurrentMission : null;
		int count = mission != null ? SaveGameManager.GetTryMapCount(mission.name) : 0;
		tryLabel.gameObject.SetActive(count > 0);
		if (count > 0)
		{
			tryLabel.text = count.ToString();
		}
	}
}

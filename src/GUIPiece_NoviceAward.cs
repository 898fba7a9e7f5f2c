using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The new-player reward panel: a tile (GUIElement_NoviceAwardItem) for each login day's reward,
/// today's selected and highlighted, received ones greyed; the tiles hide it once a reward is
/// claimed. The title asks it to check the login as it opens.
/// </summary>
public class GUIPiece_NoviceAward : GUIPiece
{
	[Tooltip("File under StreamingAssets/Config holding the 30-day reward's values as JSON")]
	public string thirtyRewardFileName = "thirty_reward.txt";

	public GUIElementList itemList;
	public ThirtyReward thirtyReward;

	/// <summary>
	/// The first check on a later calendar day than the save's login date advances the login state:
	/// one more login day, the 30-day count, today's rewards not yet taken. On the 30th day the
	/// 30-day reward is given; the panel shows while today's reward can be claimed.
	/// </summary>
	public void CheckLogin()
	{
		SaveGame save = SaveGameManager.CurrentSaveGame;
		DateTime now = DateTime.Now;
		int today = now.Year * 10000 + now.Month * 100 + now.Day;
		if (today > save.CurrentLogin)
		{
			save.CurrentLogin = today;
			save.LoginSuccess++;
			save.ThirtyDay++;
			save.GetReward = false;
			save.CanAppendingReward = true;
		}
		if (save.ThirtyDay == 30 && !save.GetReward)
		{
			thirtyReward.OnReward();
			save.GetReward = true;
		}
		SaveGameManager.Save();

		NoviceAwardData todays = NoviceAwardManager.instance.GetDay(save.LoginSuccess);
		if (save.CanAppendingReward && todays != null && !todays.Received)
		{
			Show();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		string filePath = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Config"), thirtyRewardFileName);
		if (File.Exists(filePath))
		{
			JsonUtility.FromJsonOverwrite(File.ReadAllText(filePath), thirtyReward);
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		itemList.ClearElements();
		foreach (NoviceAwardData data in NoviceAwardManager.instance.Items)
		{
			GUIElement_NoviceAwardItem tile = itemList.AddElement<GUIElement_NoviceAwardItem>();
			tile.gameObject.name = "Day" + data.index;
			tile.Init(data);
			bool isToday = data.index == SaveGameManager.CurrentSaveGame.LoginSuccess;
			tile.Selet(isToday);
			if (isToday)
			{
				tile.SetHighLight();
			}
		}
	}
}

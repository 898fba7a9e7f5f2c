/*
 * Refreshes the shared OnlinePlayer from the current game state, posts it along with the local
 * device player name, and parses the reply into UpdatedPlayer. A reply that is not a Hashtable
 * aborts with UnexpectedResponse.
 */
using System;
using System.Collections;


public class OnlineTask_UpdateProfile : OnlineTask
{
	private OnlinePlayer m_updatedPlayer;

	public OnlineTask_UpdateProfile()
	{
	}

	public OnlinePlayer UpdatedPlayer { get { return m_updatedPlayer; } }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.UpdateProfile; } }

	public override string Url { get { return "/profile/update"; } }

	protected override Hashtable GetPostData()
	{
		// Writes onto OnlineManager's own player object, so these fields change locally even if
		// the request later fails.
		OnlinePlayer player = OnlineManager.Instance.Player;
		player.name = OnlineManager.Instance.PlayerName;
		player.avatar = OnlineManager.Instance.PlayerAvatar;
		player.rank = Singleton<RankManager>.Instance.CurrentRank;
		player.stars =  ChallengeManager.Instance.TotalCurrentStars;
		player.coins = SaveGameManager.Coins;
		player.goldMedals = Singleton<MissionManager>.Instance.GetMedalCount("Medal_Gold");
		player.silverMedals = Singleton<MissionManager>.Instance.GetMedalCount("Medal_Silver");
		player.bronzeMedals = Singleton<MissionManager>.Instance.GetMedalCount("Medal_Bronze");

		Hashtable postData = player.ToHashtable();

		postData["device_player_name"] = SaveGameManager.LocalPlayerName;

		return postData;
	}

	protected override void DoStart()
	{
		// Without a GameManager the task is neither processed nor finished here.
		if (!GameManager.Instance)
		{
			return;
		}

		Process();
	}

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			m_updatedPlayer = new OnlinePlayer((Hashtable)ResultObj);
			Finish();
		}
		catch (Exception)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}
}

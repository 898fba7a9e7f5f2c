/*
 * Posts the friend account ids of every linked OnlineAccount to the lookup endpoint and turns the
 * reply into OnlinePlayer entries. Replies for the same player id are merged into one entry that
 * lists several accounts. DoesAnyAccountHaveFriends lets callers check whether there is anything
 * to send. A reply of the wrong shape aborts with UnexpectedResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class OnlineTask_LookupAccountFriends : OnlineTask
{
	private List<OnlinePlayer> m_friendPlayers = new List<OnlinePlayer>();

	public List<OnlinePlayer> FriendPlayers { get { return m_friendPlayers; } }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.LookupFriends; } }

	public override string Url { get { return "/players/lookupacc"; } }

	/// <summary>
	/// Returns true at the first linked account with at least one friend id; unlinked accounts are
	/// skipped, and no accounts gives false.
	/// </summary>
	public static bool DoesAnyAccountHaveFriends()
	{
		foreach (OnlineAccount account in OnlineAccount.Instances)
		{
			if (account.IsLinked) 
			{
				if (account.FriendAccountIds.Count > 0)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Each friend id becomes its own entry, so two linked accounts with 3 and 2 friends give 5
	/// entries under "players".
	/// </summary>
	protected override Hashtable GetPostData()
	{
		ArrayList playersParam = new ArrayList();

		foreach (OnlineAccount account in OnlineAccount.Instances)
		{
			if (account.IsLinked) 
			{
				foreach (string accountId in account.FriendAccountIds)
				{
					var playerParam = new Hashtable();
					playerParam ["acc_type"] = account.accountType;
					playerParam ["acc_id"] = accountId;
					playersParam.Add(playerParam);
				}
			}
		}

		var postData = new Hashtable();
		postData["players"] = playersParam;

		return postData;
	}

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			ArrayList resultArray = (ArrayList)ResultObj;

			// Cleared first so that a repeated success does not pile up entries.
			m_friendPlayers.Clear();

			foreach (Hashtable pair in resultArray)
			{
				String error = HashtableUtils.GetString(pair, "error", String.Empty);

				// Entries that carry a non-empty error are skipped silently.
				if (String.IsNullOrEmpty(error))
				{
					Hashtable player = HashtableUtils.GetHashtable(pair, "player");
					string friendPlayerId = HashtableUtils.GetString(player, "id", String.Empty);

					// A friend linked on two account types arrives as two entries and ends up as
					// one player with two accounts.
					OnlinePlayer onlinePlayer = m_friendPlayers.Find(f => f.id == friendPlayerId);
					if (onlinePlayer == null)
					{
						onlinePlayer = new OnlinePlayer(player);
						m_friendPlayers.Add(onlinePlayer);
					}

					string acc_type = HashtableUtils.GetString(pair, "acc_type", String.Empty);
					string acc_id = HashtableUtils.GetString(pair, "acc_id", String.Empty);

					// add account to the player
					onlinePlayer.accounts.Add(new OnlinePlayer.AccountInfo() { 
						account = OnlineAccount.Instances.Find(a => a.accountType == acc_type), 
						id = acc_id
					});
				}
			}

			Finish();
		}
		catch (Exception)
		{
			// A result that is not an ArrayList, or an element that is not a Hashtable, throws on
			// the cast and ends here.
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}

	public override string ToString()
	{
		return base.ToString();
	}
}

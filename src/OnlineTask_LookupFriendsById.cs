/*
 * Sends a list of player ids and collects one OnlinePlayer for each error-free result entry into
 * FriendPlayers. Unlike the account lookup, nothing is merged, so an id repeated in the reply
 * gives repeated players.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class OnlineTask_LookupFriendsById : OnlineTask
{
	private List<string> m_playerIds;
	private List<OnlinePlayer> m_friendPlayers = new List<OnlinePlayer>();

	/// <summary>
	/// The list is kept by reference, not copied, and must be non-null because GetPostData and
	/// ToString both read it.
	/// </summary>
	public OnlineTask_LookupFriendsById(List<string> playerIds)
	{
		m_playerIds = playerIds;
	}

	public List<string> PlayerIds { get { return m_playerIds; } }
	public List<OnlinePlayer> FriendPlayers { get { return m_friendPlayers; } }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.LookupFriendsById; } }

	public override string Url { get { return "/players/lookupid"; } }

	protected override Hashtable GetPostData()
	{
		var postData = new Hashtable();
		// The copy is taken when the body is built, so changes made to the list before then are
		// sent.
		postData["player_ids"] = new ArrayList(m_playerIds);
		return postData;
	}

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			ArrayList resultArray = (ArrayList)ResultObj;
			// Cleared so that a repeated success replaces the previous results.
			m_friendPlayers.Clear();

			foreach (Hashtable pair in resultArray)
			{
				String error = HashtableUtils.GetString(pair, "error", String.Empty);

				if (String.IsNullOrEmpty(error))
				{
					Hashtable player = HashtableUtils.GetHashtable(pair, "player");

					OnlinePlayer onlinePlayer = new OnlinePlayer(player);

					m_friendPlayers.Add(onlinePlayer);
				}
			}

			Finish();
		}
		catch (Exception)
		{
			// Any cast failure on the reply ends here.
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}

	public override string ToString()
	{
		return base.ToString() + String.Format(" - {0} player ids", m_playerIds.Count);
	}
}

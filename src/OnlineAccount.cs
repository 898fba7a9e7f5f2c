using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An outside sign-in account (of one type) that can be linked to the player's profile. Every
/// account created is listed in Instances. No sign-in service is reachable from this build, so a
/// link attempt reports an error and the account's own pages show nothing.
/// </summary>
public class OnlineAccount
{
	private static List<OnlineAccount> s_instances = new List<OnlineAccount>();

	public static List<OnlineAccount> Instances { get { return s_instances; } }

	public string accountType;

	public string iconName;

	private string m_accountName = string.Empty;
	private List<string> m_friendAccountIds = new List<string>();
	private bool m_isLinked;
	private bool m_isProcessing;
	private bool m_hasError;

	public OnlineAccount(string accountType, string iconName)
	{
		this.accountType = accountType;
		this.iconName = iconName;
		s_instances.Add(this);
	}

	public string AccountName { get { return m_accountName; } }

	public List<string> FriendAccountIds { get { return m_friendAccountIds; } }

	public bool IsLinked { get { return m_isLinked; } }

	public bool IsProcessing { get { return m_isProcessing; } }

	public bool HasError { get { return m_hasError; } }

	public bool CanShowAccountHome { get { return false; } }

	public bool CanShowAchievements { get { return false; } }

	public bool CanShowLeaderboards { get { return false; } }

	public bool CanShowQuests { get { return false; } }

	public bool CanShowWebPage { get { return false; } }

	/// <summary>
	/// Asks the sign-in service to sign in; none answers, so the account stays unlinked with an
	/// error.
	/// </summary>
	public void ManualLink()
	{
		m_hasError = true;
		Debug.LogWarning("OnlineAccount " + accountType + ": no sign-in service, link failed");
	}

	public void ManualUnlink()
	{
		m_isLinked = false;
		m_accountName = string.Empty;
		m_friendAccountIds.Clear();
	}

	public void ShowAccountHome()
	{
	}

	public void ShowAchievements()
	{
	}

	public void ShowLeaderboard(string leaderboardId)
	{
	}

	public void ShowLeaderboards()
	{
	}

	public void ShowQuests()
	{
	}

	public void ShowWebPage()
	{
	}
}

/*
 * Reads a player profile from a server Hashtable and writes it back under the same keys. The
 * Hashtable constructor falls back to an empty string or 0 for each missing value. It keeps only
 * account entries that are Hashtables and whose "acc_type" matches a known OnlineAccount.
 * ToHashtable writes every field plus an "accounts" list with one table per linked account.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A player's profile as the game's server keeps it: id, name, avatar, progress and the accounts
/// linked to it.
/// </summary>
public class OnlinePlayer
{
	/// <summary>
	/// One account (of an OnlineAccount's type) linked to the player.
	/// </summary>
	public class AccountInfo
	{
		/// <summary>
		/// The Hashtable constructor never stores an entry whose account is null, but ToHashtable
		/// still handles null for entries added some other way.
		/// </summary>
		public OnlineAccount account;
		public string id;
		public string name;
	}

	/// <summary>
	/// These start as empty strings, the same defaults the Hashtable constructor uses for missing
	/// keys.
	/// </summary>
	public string id = string.Empty;
	public string name = string.Empty;
	public string avatar = string.Empty;
	public int rank;
	public int stars;
	public int coins;
	public int goldMedals;
	public int silverMedals;
	public int bronzeMedals;
	public List<AccountInfo> accounts = new List<AccountInfo>();

	public OnlinePlayer()
	{
	}

	public OnlinePlayer(Hashtable data)
	{
		id = HashtableUtils.GetString(data, "id", string.Empty);
		name = HashtableUtils.GetString(data, "name", string.Empty);
		avatar = HashtableUtils.GetString(data, "avatar", string.Empty);
		rank = HashtableUtils.GetInt(data, "rank", 0);
		stars = HashtableUtils.GetInt(data, "stars", 0);
		coins = HashtableUtils.GetInt(data, "coins", 0);
		goldMedals = HashtableUtils.GetInt(data, "gold_medals", 0);
		silverMedals = HashtableUtils.GetInt(data, "silver_medals", 0);
		bronzeMedals = HashtableUtils.GetInt(data, "bronze_medals", 0);

		// When no list comes back here, the profile keeps its empty accounts list.
		ArrayList accountsData = HashtableUtils.GetArrayList(data, "accounts");
		if (accountsData != null)
		{
			foreach (object accountObj in accountsData)
			{
				// An entry that is not a Hashtable is skipped, and the rest of the list is still
				// read.
				Hashtable accountData = accountObj as Hashtable;
				if (accountData == null)
				{
					continue;
				}

				string accountType = HashtableUtils.GetString(accountData, "acc_type", string.Empty);
				AccountInfo info = new AccountInfo();
				// The type string is matched against the known OnlineAccount instances; with no
				// match, account stays null and the entry is dropped below.
				info.account = OnlineAccount.Instances.Find(a => a.accountType == accountType);
				info.id = HashtableUtils.GetString(accountData, "acc_id", string.Empty);
				info.name = HashtableUtils.GetString(accountData, "acc_name", string.Empty);

				// Accounts of a type this game does not offer are left out.
				if (info.account != null)
				{
					accounts.Add(info);
				}
			}
		}
	}

	public Hashtable ToHashtable()
	{
		Hashtable data = new Hashtable();
		data["id"] = id;
		data["name"] = name;
		data["avatar"] = avatar;
		data["rank"] = rank;
		data["stars"] = stars;
		data["coins"] = coins;
		data["gold_medals"] = goldMedals;
		data["silver_medals"] = silverMedals;
		data["bronze_medals"] = bronzeMedals;

		ArrayList accountsData = new ArrayList();
		foreach (AccountInfo info in accounts)
		{
			Hashtable accountData = new Hashtable();
			// A null account is written as an empty type, so the Hashtable constructor would drop
			// that entry on reading it back.
			accountData["acc_type"] = info.account != null ? info.account.accountType : string.Empty;
			accountData["acc_id"] = info.id;
			accountData["acc_name"] = info.name;
			accountsData.Add(accountData);
		}
		data["accounts"] = accountsData;

		return data;
	}
}

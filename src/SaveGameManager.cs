/*
 * Acts as a static front to one SaveGame. Most members fetch CurrentSaveGame, which loads the file
 * on first access, and forward to its member of the same or a near name. The file path is
 * s_gamePath joined to the persistent data folder, so setGamePath must run before the first load
 * for that file to be read. Writes happen only through Save, which Synchronise also calls, and
 * each successful write is followed by an upload request and the Synchronised event. The unlock
 * gifts add reward items, set a flag and save at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's way to its save game. It owns the current SaveGame, loads it from a file under
/// Application.persistentDataPath when first needed, and writes it on Save and Synchronise.
/// </summary>
public static class SaveGameManager
{
	/// <summary>
	/// Used both as the starting file name and as the fallback when setGamePath gets null or empty.
	/// </summary>
	public const string DefaultSaveGameFileName = "savegame.dat";
	public const string DefaultPlayerName = "Player";

	/// <summary>
	/// Key under which the avatar's item name is kept among the save game's strings.
	/// </summary>
	private const string LocalPlayerAvatarKey = "local_player_avatar";

	/// <summary>
	/// Null until LoadGame, or the first CurrentSaveGame read, creates it.
	/// </summary>
	private static SaveGame s_saveGame;
	/// <summary>
	/// Starts as the default name; setGamePath replaces it, never with null or empty.
	/// </summary>
	private static string s_gamePath = DefaultSaveGameFileName;
	/// <summary>
	/// Held in this field rather than in the save game, and starts empty, not as DefaultPlayerName.
	/// </summary>
	private static string s_localPlayerName = string.Empty;

	/// <summary>
	/// Raised each time the save game is written.
	/// </summary>
	public static event Action Synchronised;

	#region Save game

	/// <summary>
	/// The current save game, loaded on first use.
	/// </summary>
	public static SaveGame CurrentSaveGame
	{
		get
		{
			// The first access loads from SaveGamePath, so whatever setGamePath chose before that
			// moment decides which file is read.
			if (s_saveGame == null)
			{
				LoadGame();
			}
			return s_saveGame;
		}
	}

	public static bool IsInstantiated
	{
		// Lets callers check for a loaded save without starting the load that CurrentSaveGame
		// would.
		get { return s_saveGame != null; }
	}

	/// <summary>
	/// The save file's path; a relative one is under Application.persistentDataPath.
	/// </summary>
	public static string SaveGamePath
	{
		// Path.Combine returns the second part unchanged when it is rooted, so an absolute path
		// from setGamePath bypasses the data folder.
		get { return Path.Combine(Application.persistentDataPath, s_gamePath); }
	}

	/// <summary>
	/// Switches to another save file (a signed-in account's own).
	/// </summary>
	public static void setGamePath(string path)
	{
		// Nothing is reloaded: the current save game stays in memory until LoadGame is called, and
		// the next Save writes it to the new path.
		s_gamePath = string.IsNullOrEmpty(path) ? DefaultSaveGameFileName : path;
	}

	/// <summary>
	/// Reads the save file into the current save game; without a readable file the save game
	/// starts fresh.
	/// </summary>
	public static void LoadGame()
	{
		// An existing save game is loaded over rather than replaced, so callers holding
		// CurrentSaveGame keep the same object.
		if (s_saveGame == null)
		{
			s_saveGame = new SaveGame();
		}
		s_saveGame.Load(SaveGamePath);
	}

	public static void ClearSave()
	{
		// Goes through CurrentSaveGame, so it loads the file first when nothing is loaded yet.
		CurrentSaveGame.ClearAll();
	}

	/// <summary>
	/// Writes the save file when something changed since the last write, then uploads it and tells the listeners.
	/// </summary>
	public static bool Save()
	{
		// With nothing loaded there is nothing to write; Save never forces a load.
		if (s_saveGame == null)
		{
			return false;
		}

		string path = SaveGamePath;
		// CreateDirectory does nothing when the folder already exists, so this is harmless to run
		// on every save.
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		// A false result from SaveGame.Save stops here, with no upload and no Synchronised event.
		if (!s_saveGame.Save(path))
		{
			return false;
		}
		// A written save has bytes to send to the server.
		if (OnlineManager.Instance)
		{
			OnlineManager.Instance.UploadSaveGame();
		}
		if (Synchronised != null)
		{
			Synchronised();
		}
		return true;
	}

	/// <summary>
	/// Marks the save game as changed, so the next Save writes it.
	/// </summary>
	public static void canSave()
	{
		CurrentSaveGame.canSave();
	}

	/// <summary>
	/// Writes the save game (always, when force is set).
	/// </summary>
	public static void Synchronise(bool force)
	{
		if (force)
		{
			// The result of Save is dropped, so callers cannot tell whether a write happened.
			CurrentSaveGame.AddExternalModification();
		}
		Save();
	}

	#endregion

	#region Player

	public static string LocalPlayerName
	{
		get { return s_localPlayerName; }
		set
		{
			// Null becomes empty, and setting the same name again does nothing, so no needless
			// modification is marked.
			string name = value != null ? value : string.Empty;
			if (name != s_localPlayerName)
			{
				s_localPlayerName = name;
				// With no save game loaded, the name still changes but no modification is marked.
				if (s_saveGame != null)
				{
					s_saveGame.AddExternalModification();
				}
			}
		}
	}

	public static string LocalPlayerAvatarName
	{
		// An empty value here makes LocalPlayerAvatar return the set's default item.
		get { return CurrentSaveGame.GetString(LocalPlayerAvatarKey); }
		set { CurrentSaveGame.SetString(LocalPlayerAvatarKey, value); }
	}

	/// <summary>
	/// The "avatar" item named by LocalPlayerAvatarName, else that set's default item.
	/// </summary>
	public static Item LocalPlayerAvatar
	{
		get
		{
			// Looks up the avatar set on every read and matches the name against each item's name,
			// skipping null entries.
			ItemSet avatarSet = ItemManager.Instance.GetItemSet("avatar");
			string avatarName = LocalPlayerAvatarName;
			if (!string.IsNullOrEmpty(avatarName))
			{
				Item avatar = avatarSet.itemsList.Find(i => i != null && i.name == avatarName);
				// A name that no item in the set has falls through to the set's default item.
				if (avatar)
				{
					return avatar;
				}
			}
			return avatarSet.DefaultItem;
		}
		// Assigning null clears the stored name, which makes later reads return the default item.
		set { LocalPlayerAvatarName = value != null ? value.name : string.Empty; }
	}

	public static List<string> RecentPlayerNames
	{
		get { return CurrentSaveGame.RecentPlayerNames; }
	}

	public static void AddRecentPlayerName(string playerName)
	{
		CurrentSaveGame.AddRecentPlayerName(playerName);
	}

	#endregion

	#region Coins, tokens and items

	/// <summary>
	/// Read-only in this class; balances change through the Add, Remove and Buy methods below,
	/// which forward to the save game.
	/// </summary>
	public static int Coins
	{
		get { return CurrentSaveGame.Coins; }
	}

	public static int Tokens
	{
		get { return CurrentSaveGame.Tokens; }
	}

	public static int CurrentMissionTotalCoins
	{
		get { return CurrentSaveGame.CurrentMissionTotalCoins; }
		set { CurrentSaveGame.CurrentMissionTotalCoins = value; }
	}

	public static int CurrentMissionTotalTokens
	{
		get { return CurrentSaveGame.CurrentMissionTotalTokens; }
		set { CurrentSaveGame.CurrentMissionTotalTokens = value; }
	}

	public static string GenerateUniqueTransactionId(string prefix)
	{
		return CurrentSaveGame.GenerateUniqueTransactionId(prefix);
	}

	/// <summary>
	/// Rewards call this with the id they were given; the default null is passed on unchanged.
	/// </summary>
	public static void AddCoins(int coins, string transactionId = null)
	{
		CurrentSaveGame.AddCoins(coins, transactionId);
	}

	/// <summary>
	/// Removing takes no transaction id, unlike adding.
	/// </summary>
	public static void RemoveCoins(int coins)
	{
		CurrentSaveGame.RemoveCoins(coins);
	}

	public static void AddTokens(int tokens, string transactionId = null)
	{
		CurrentSaveGame.AddTokens(tokens, transactionId);
	}

	public static void RemoveTokens(int tokens)
	{
		CurrentSaveGame.RemoveTokens(tokens);
	}

	/// <summary>
	/// Kept apart from AddCoins, which takes a transaction id.
	/// </summary>
	public static void AddCoinsToCurrentDevice(int coins)
	{
		CurrentSaveGame.AddCoinsToCurrentDevice(coins);
	}

	public static void AddTokensToCurrentDevice(int tokens)
	{
		CurrentSaveGame.AddTokensToCurrentDevice(tokens);
	}

	/// <summary>
	/// Cost, item and count go to the save game in one call, so the spend and the item share
	/// transactionId.
	/// </summary>
	public static void CoinBuyItem(int coinCost, string itemName, int itemCount, string transactionId)
	{
		CurrentSaveGame.CoinBuyItem(coinCost, itemName, itemCount, transactionId);
	}

	public static void TokenBuyItem(int tokenCost, string itemName, int itemCount, string transactionId)
	{
		CurrentSaveGame.TokenBuyItem(tokenCost, itemName, itemCount, transactionId);
	}

	public static void AddRewardItem(string itemName, int itemCount, string transactionId = null)
	{
		CurrentSaveGame.AddRewardItem(itemName, itemCount, transactionId);
	}

	public static void ConsumeItem(string itemName, int itemCount)
	{
		CurrentSaveGame.ConsumeItem(itemName, itemCount);
	}

	public static SaveGameItem GetItem(string itemName)
	{
		return CurrentSaveGame.GetItem(itemName);
	}

	/// <summary>
	/// How many of each item came as rewards, by item name.
	/// </summary>
	public static Dictionary<string, int> BuyItemInfo()
	{
		return CurrentSaveGame.BuyItemInfo;
	}

	#endregion

	#region Properties and strings

	/// <summary>
	/// Properties are plain ints by key; RankManager keeps the banked stars and the difficulty
	/// here.
	/// </summary>
	public static int GetProperty(string key)
	{
		return CurrentSaveGame.GetProperty(key);
	}

	public static void SetProperty(string key, int value)
	{
		CurrentSaveGame.SetProperty(key, value);
	}

	public static void DeleteProperty(string key)
	{
		CurrentSaveGame.DeleteProperty(key);
	}

	public static string GetString(string key, string defaultValue)
	{
		return CurrentSaveGame.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		CurrentSaveGame.SetString(key, value);
	}

	public static int GetMapGiftArr(string key)
	{
		return CurrentSaveGame.GetMapGiftIndex(key);
	}

	public static int GetTryMapCount(string key)
	{
		return CurrentSaveGame.GetTryMapCount(key);
	}

	public static void SetTryMapCount(string key, int value)
	{
		CurrentSaveGame.SetTryMapCount(key, value);
	}

	#endregion

	#region Challenges

	public static int GetChallengeValue(string challengeName)
	{
		return CurrentSaveGame.GetChallengeValue(challengeName);
	}

	public static bool GetChallengeIsNew(string challengeName)
	{
		return CurrentSaveGame.GetChallengeIsNew(challengeName);
	}

	public static void SetChallengeIsNew(string challengeName, bool isNew)
	{
		CurrentSaveGame.SetChallengeIsNew(challengeName, isNew);
	}

	public static bool GetChallengeIsFinalised(string challengeName)
	{
		return CurrentSaveGame.GetChallengeIsFinalised(challengeName);
	}

	public static void SetChallengeIsFinalised(string challengeName, bool isFinalised)
	{
		CurrentSaveGame.SetChallengeIsFinalised(challengeName, isFinalised);
	}

	#endregion

	#region Missions and leaderboards

	public static List<SaveGameMission> Missions
	{
		get { return CurrentSaveGame.Missions; }
	}

	public static SaveGameMission GetMisson(string missionId)
	{
		return CurrentSaveGame.GetMission(missionId);
	}

	public static SaveGameLeaderboard GetLeaderboard(string missionId)
	{
		return CurrentSaveGame.GetLeaderboard(missionId);
	}

	/// <summary>
	/// Passes the save game's bool result back to the caller unchanged.
	/// </summary>
	public static bool AddLeaderboardEntry(string missionId, SaveGameLeaderboardEntry entry)
	{
		return CurrentSaveGame.AddLeaderboardEntry(missionId, entry);
	}

	public static void SetHighScoreSubmitted(string missionId, int score)
	{
		CurrentSaveGame.SetHighScoreSubmitted(missionId, score);
	}

	public static void SetMissionRatingSubmitted(string missionId, int rating)
	{
		CurrentSaveGame.SetMissionRatingSubmitted(missionId, rating);
	}

	public static int GetBestDistance(string missionId)
	{
		return CurrentSaveGame.GetBestDistance(missionId);
	}

	public static void UpdateBestDistance(string missionId, int distance)
	{
		CurrentSaveGame.UpdateBestDistance(missionId, distance);
	}

	/// <summary>
	/// Null text arguments become empty strings, so the entry's Equals, which compares these
	/// strings, matches entries made with null and with empty text.
	/// </summary>
	public static SaveGameLeaderboardEntry GenerateLeaderboardEntry(string iconName, string playerName, int score, Difficulty difficulty, string extraData)
	{
		SaveGameLeaderboardEntry entry = new SaveGameLeaderboardEntry();
		entry.IconName = iconName != null ? iconName : string.Empty;
		entry.PlayerName = playerName != null ? playerName : string.Empty;
		// The entry starts unsubmitted, and a merge with a submitted copy of it sets the flag.
		entry.Score = score;
		entry.Difficulty = difficulty;
		entry.ExtraData = extraData != null ? extraData : string.Empty;
		return entry;
	}

	/// <summary>
	/// The run's details as JSON, sent along with its score.
	/// </summary>
	public static string GenerateScoreExtraData(int score, int distance, float time, int coins, int screenshotCount, bool usedSecondChance, int startingMountIndex, int maxCombo, Difficulty difficulty)
	{
		// Keys are fixed; time stays a float and second_chance a bool in the JSON, while
		// difficulty is written as its int.
		Hashtable data = new Hashtable();
		data["score"] = score;
		data["distance"] = distance;
		data["time"] = time;
		data["coins"] = coins;
		data["screenshots"] = screenshotCount;
		data["second_chance"] = usedSecondChance;
		data["starting_mount"] = startingMountIndex;
		data["max_combo"] = maxCombo;
		data["difficulty"] = (int)difficulty;
		return MiniJSON.jsonEncode(data);
	}

	#endregion

	#region Rewards and gifts

	public static bool HasPendingRewards()
	{
		return CurrentSaveGame.HasPendingRewards();
	}

	public static SaveGamePendingReward GetPendingReward(string transactionId)
	{
		return CurrentSaveGame.GetPendingReward(transactionId);
	}

	public static void AddPendingReward(string transactionId, string itemName, int itemCount, string reason, bool receive)
	{
		CurrentSaveGame.AddPendingReward(transactionId, itemName, itemCount, reason, receive);
	}

	public static void RemovePendingReward(string transactionId)
	{
		CurrentSaveGame.RemovePendingReward(transactionId);
	}

	public static void AddGiftItemBought(string item)
	{
		CurrentSaveGame.AddGiftItemBought(item);
	}

	public static bool GetGiftItemStatus(string item)
	{
		return CurrentSaveGame.GetGiftItemStatus(item);
	}

	/// <summary>
	/// Unlocks every main mission and every player costume.
	/// </summary>
	public static void UnlockAll()
	{
		// Each call below ends in its own Save.
		UnlockAllMissionGift();
		UnlockAllPlayerGift();
	}

	/// <summary>
	/// Gives each main mission not yet unlocked, and records the gift.
	/// </summary>
	public static void UnlockAllMissionGift()
	{
		foreach (Mission mission in MissionManager.Instance.mainMissions)
		{
			// Null entries and missions already unlocked are skipped; each other mission is given
			// once with an empty transaction id.
			if (mission && !mission.Unlocked)
			{
				AddRewardItem(mission.name, 1, string.Empty);
			}
		}
		// The flag is set whether or not any mission needed unlocking.
		UnlockAllMission = true;
		Save();
	}

	/// <summary>
	/// Gives each player costume not yet unlocked, and records the gift.
	/// </summary>
	public static void UnlockAllPlayerGift()
	{
		// Same steps as UnlockAllMissionGift, over the costume set's items instead of the main
		// missions.
		foreach (Item costume in ItemManager.Instance.GetItemSet("costume").itemsList)
		{
			if (costume && !costume.Unlocked)
			{
				AddRewardItem(costume.name, 1, string.Empty);
			}
		}
		UnlockAllPlayer = true;
		Save();
	}

	public static void InfiniteReviveGift()
	{
		// Sets the flag and saves at once instead of waiting for the next save.
		InfiniteRevive = true;
		Save();
	}

	#endregion

	#region Saved values

	/// <summary>
	/// Each property below reads and writes a member of the current save game with the same or a
	/// near name, and its getter alone is enough to load the file.
	/// </summary>
	public static bool CanAppendingReward
	{
		get { return CurrentSaveGame.CanAppendingReward; }
		set { CurrentSaveGame.CanAppendingReward = value; }
	}

	public static int CanWatchVideoCount
	{
		get { return CurrentSaveGame.CanWatchedVideoCount; }
		set { CurrentSaveGame.CanWatchedVideoCount = value; }
	}

	public static int HasWatchedVideoCount
	{
		get { return CurrentSaveGame.HasWatchedVideoCount; }
		set { CurrentSaveGame.HasWatchedVideoCount = value; }
	}

	public static bool CompleteChallenges
	{
		get { return CurrentSaveGame.CompleteChallenges; }
		set { CurrentSaveGame.CompleteChallenges = value; }
	}

	public static int FreeResurge
	{
		get { return CurrentSaveGame.FreeResurge; }
		set { CurrentSaveGame.FreeResurge = value; }
	}

	public static string GiftTime
	{
		get { return CurrentSaveGame.GiftTime; }
		set { CurrentSaveGame.GiftTime = value; }
	}

	public static string HasBoughtedNewPlayerGift
	{
		get { return CurrentSaveGame.HasBoughtedNewPlayerGift; }
		set { CurrentSaveGame.HasBoughtedNewPlayerGift = value; }
	}

	/// <summary>
	/// A float, unlike the other counters here.
	/// </summary>
	public static float IAPTotal
	{
		get { return CurrentSaveGame.IAPTotal; }
		set { CurrentSaveGame.IAPTotal = value; }
	}

	public static bool InfiniteRevive
	{
		// Set by InfiniteReviveGift, which also saves.
		get { return CurrentSaveGame.InfiniteRevive; }
		set { CurrentSaveGame.InfiniteRevive = value; }
	}

	public static int IsFristShare
	{
		get { return CurrentSaveGame.IsFristShare; }
		set { CurrentSaveGame.IsFristShare = value; }
	}

	public static int PlayGameCount
	{
		get { return CurrentSaveGame.PlayGameCount; }
		set { CurrentSaveGame.PlayGameCount = value; }
	}

	public static string PromotionKey
	{
		get { return CurrentSaveGame.PromotionKey; }
		set { CurrentSaveGame.PromotionKey = value; }
	}

	public static bool QGiftBag
	{
		get { return CurrentSaveGame.QGiftBag; }
		set { CurrentSaveGame.QGiftBag = value; }
	}

	public static int ReliveIAPCount
	{
		get { return CurrentSaveGame.ReliveIAPCount; }
		set { CurrentSaveGame.ReliveIAPCount = value; }
	}

	public static int ReliveTokenCount
	{
		get { return CurrentSaveGame.ReliveTokenCount; }
		set { CurrentSaveGame.ReliveTokenCount = value; }
	}

	public static bool RemoveAd
	{
		get { return CurrentSaveGame.RemoveAd; }
		set { CurrentSaveGame.RemoveAd = value; }
	}

	/// <summary>
	/// Set by UnlockAllMissionGift once it has given the missions.
	/// </summary>
	public static bool UnlockAllMission
	{
		get { return CurrentSaveGame.UnlockAllMission; }
		set { CurrentSaveGame.UnlockAllMission = value; }
	}

	/// <summary>
	/// Set by UnlockAllPlayerGift after giving the costumes.
	/// </summary>
	public static bool UnlockAllPlayer
	{
		get { return CurrentSaveGame.UnlockAllPlayer; }
		set { CurrentSaveGame.UnlockAllPlayer = value; }
	}

	public static string VideoCountKey
	{
		get { return CurrentSaveGame.VideoCountKey; }
		set { CurrentSaveGame.VideoCountKey = value; }
	}

	public static bool WorldCupGift
	{
		get { return CurrentSaveGame.WorldCupGift; }
		set { CurrentSaveGame.WorldCupGift = value; }
	}

	#endregion
}

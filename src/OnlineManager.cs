using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's online profile and runs the queued online tasks, one at a time in priority
/// order, each frame. Init checks the server and sends the profile; the server's answer gives the
/// player an id, after which the player counts as logged in and the pending ratings, device data
/// and friends lookup are queued, and the save game is uploaded whenever a save writes it.
/// </summary>
public class OnlineManager : Singleton<OnlineManager>
{
	private const string PlayerPrefsKey = "OnlinePlayer";
	private const string SaveGameTokenPrefsKey = "OnlineSaveGameToken";
	private const string ServerStatusOK = "ok";

	private static bool s_isGameUpdateRequiredForScores;

	public Action ConfigChanged;

	public Action<OnlineClient.Result> NewsItemsLoaded;

	private List<OnlineTask> m_tasks = new List<OnlineTask>();
	private OnlineTask m_currentTask;
	private OnlinePlayer m_player = new OnlinePlayer();
	private List<OnlinePlayer> m_friendPlayers = new List<OnlinePlayer>();
	private Hashtable m_config = new Hashtable();
	private bool m_isLoggedIn;
	private bool m_isInitialised;

	/// <summary>
	/// Set once the server refuses scores from this version of the game.
	/// </summary>
	public static bool IsGameUpdateRequiredForScores { get { return s_isGameUpdateRequiredForScores; } }

	public OnlineTask CurrentTask { get { return m_currentTask; } }

	public OnlinePlayer Player { get { return m_player; } }

	public List<OnlinePlayer> FriendPlayers { get { return m_friendPlayers; } }

	public bool IsLoggedIn { get { return m_isLoggedIn; } }

	/// <summary>
	/// The id the server gave this player; kept between runs, empty until the first answer.
	/// </summary>
	public string LastPlayerId { get { return m_player.id; } }

	public string PlayerName
	{
		get { return m_player.name; }
		set
		{
			if (m_player.name != value)
			{
				m_player.name = value;
				OnProfileChanged();
			}
		}
	}

	public string PlayerAvatar
	{
		get { return m_player.avatar; }
		set
		{
			if (m_player.avatar != value)
			{
				m_player.avatar = value;
				OnProfileChanged();
			}
		}
	}

	public void Init()
	{
		if (m_isInitialised)
		{
			return;
		}
		m_isInitialised = true;

		LoadPlayer();
		OnlineClient.Instance.PlayerId = m_player.id;

		AddTask(new OnlineTask_ServerStatus(), OnServerStatusFinished);
	}

	/// <summary>
	/// Queues the task after every queued task of the same or a higher priority; finished is
	/// called when it finishes or aborts.
	/// </summary>
	public void AddTask(OnlineTask task, Action<OnlineTask> finished)
	{
		if (finished != null)
		{
			task.Finished += finished;
		}

		int index = m_tasks.FindIndex(t => t.Priority > task.Priority);
		if (index < 0)
		{
			m_tasks.Add(task);
		}
		else
		{
			m_tasks.Insert(index, task);
		}
	}

	/// <summary>
	/// The running task or a queued one of type T that matches.
	/// </summary>
	public T FindTask<T>(Predicate<T> match) where T : OnlineTask
	{
		T current = m_currentTask as T;
		if (current != null && !current.IsDone && match(current))
		{
			return current;
		}

		foreach (OnlineTask task in m_tasks)
		{
			T typedTask = task as T;
			if (typedTask != null && match(typedTask))
			{
				return typedTask;
			}
		}

		return null;
	}

	/// <summary>
	/// A flag the server's configuration turns on; unknown flags are off.
	/// </summary>
	public bool GetConfigFlag(string flag)
	{
		if (string.IsNullOrEmpty(flag))
		{
			return false;
		}

		return HashtableUtils.GetBool(m_config, flag, false);
	}

	public void HandleRequestError(OnlineTask task)
	{
		Debug.LogWarning("OnlineManager: " + task + " failed: " + task.LastResult);

		if (task.LastResult == OnlineClient.Result.GameUpdateRequiredForScores)
		{
			s_isGameUpdateRequiredForScores = true;
		}
	}

	/// <summary>
	/// The server offers no news, so the list is always loaded empty.
	/// </summary>
	public void LoadNews(bool force)
	{
		if (NewsItemsLoaded != null)
		{
			NewsItemsLoaded(OnlineClient.Result.OK);
		}
	}

	public void UpdateDevice()
	{
		if (FindTask<OnlineTask_UpdateDevice>(t => t.Status == OnlineTaskStatus.OnlineTaskStatus_Pending) == null)
		{
			AddTask(new OnlineTask_UpdateDevice(), null);
		}
	}

	/// <summary>
	/// Takes the profile the server answered with as the player's own, as after an account link.
	/// </summary>
	public void SwitchPlayer(OnlinePlayer player)
	{
		m_player = player;
		OnlineClient.Instance.PlayerId = player.id;
		SavePlayer();
	}

	private void OnProfileChanged()
	{
		SavePlayer();

		if (m_isLoggedIn && FindTask<OnlineTask_UpdateProfile>(t => t.Status == OnlineTaskStatus.OnlineTaskStatus_Pending) == null)
		{
			AddTask(new OnlineTask_UpdateProfile(), OnProfileUpdated);
		}
	}

	private void OnServerStatusFinished(OnlineTask task)
	{
		OnlineTask_ServerStatus statusTask = (OnlineTask_ServerStatus)task;
		if (statusTask.ServerStatus != ServerStatusOK)
		{
			Debug.LogWarning("OnlineManager: server not available (" + statusTask.ServerStatus + ")");
			return;
		}

		Hashtable result = task.ResultObj as Hashtable;
		Hashtable config = result != null ? HashtableUtils.GetHashtable(result, "config") : null;
		if (config != null)
		{
			m_config = config;
		}

		AddTask(new OnlineTask_UpdateProfile(), OnProfileUpdated);
	}

	private void OnProfileUpdated(OnlineTask task)
	{
		OnlineTask_UpdateProfile profileTask = (OnlineTask_UpdateProfile)task;
		if (task.Status != OnlineTaskStatus.OnlineTaskStatus_Finished || profileTask.UpdatedPlayer == null)
		{
			return;
		}

		// The server's answer holds the id it gave the player; the name and avatar stay as set
		// here, since they may have changed while the request was out.
		m_player.id = profileTask.UpdatedPlayer.id;
		m_player.accounts = profileTask.UpdatedPlayer.accounts;
		OnlineClient.Instance.PlayerId = m_player.id;
		SavePlayer();

		if (m_isLoggedIn)
		{
			return;
		}

		m_isLoggedIn = true;

		if (ConfigChanged != null)
		{
			ConfigChanged();
		}

		UpdateDevice();

		if (SaveGameManager.CurrentSaveGame != null)
		{
			SaveGameManager.CurrentSaveGame.SubmitMissionRatings();
			SaveGameManager.CurrentSaveGame.SubmitHighScores();
		}

		LookupFriends();

		UploadSaveGame();
	}

	/// <summary>
	/// Once logged in, queues the save game's upload when a save has written bytes to send and none
	/// is waiting; the queued task sends the latest bytes.
	/// </summary>
	public void UploadSaveGame()
	{
		if (m_isLoggedIn && SaveGameManager.CurrentSaveGame.CompressedBytes != null
			&& FindTask<OnlineTask_UploadSaveGame>(t => t.Status == OnlineTaskStatus.OnlineTaskStatus_Pending) == null)
		{
			AddTask(new OnlineTask_UploadSaveGame(PlayerPrefs.GetString(SaveGameTokenPrefsKey, string.Empty)), OnSaveGameUploaded);
		}
	}

	private void LookupFriends()
	{
		List<string> friendIds = new List<string>();
		if (SaveGameManager.CurrentSaveGame != null)
		{
			foreach (SaveGameFriend friend in SaveGameManager.CurrentSaveGame.Friends)
			{
				friendIds.Add(friend.id);
			}
		}

		if (friendIds.Count > 0)
		{
			AddTask(new OnlineTask_LookupFriendsById(friendIds), OnFriendsLookedUp);
		}

		if (OnlineTask_LookupAccountFriends.DoesAnyAccountHaveFriends())
		{
			AddTask(new OnlineTask_LookupAccountFriends(), OnFriendsLookedUp);
		}
	}

	private void OnFriendsLookedUp(OnlineTask task)
	{
		if (task.Status != OnlineTaskStatus.OnlineTaskStatus_Finished)
		{
			return;
		}

		List<OnlinePlayer> players = task is OnlineTask_LookupFriendsById
			? ((OnlineTask_LookupFriendsById)task).FriendPlayers
			: ((OnlineTask_LookupAccountFriends)task).FriendPlayers;

		foreach (OnlinePlayer player in players)
		{
			if (m_friendPlayers.Find(f => f.id == player.id) == null)
			{
				m_friendPlayers.Add(player);
			}
		}
	}

	private void OnSaveGameUploaded(OnlineTask task)
	{
		if (task.Status == OnlineTaskStatus.OnlineTaskStatus_Finished)
		{
			PlayerPrefs.SetString(SaveGameTokenPrefsKey, ((OnlineTask_UploadSaveGame)task).Token);
			PlayerPrefs.Save();
		}
	}

	private void LoadPlayer()
	{
		string json = PlayerPrefs.GetString(PlayerPrefsKey, string.Empty);
		Hashtable data = string.IsNullOrEmpty(json) ? null : MiniJSON.jsonDecode(json) as Hashtable;
		if (data != null)
		{
			m_player = new OnlinePlayer(data);
		}
	}

	private void SavePlayer()
	{
		PlayerPrefs.SetString(PlayerPrefsKey, MiniJSON.jsonEncode(m_player.ToHashtable()));
		PlayerPrefs.Save();
	}

	private void Update()
	{
		OnlineClient.Instance.Update();

		if (m_currentTask != null && m_currentTask.IsDone)
		{
			m_currentTask = null;
		}

		if (m_currentTask == null && m_tasks.Count > 0)
		{
			m_currentTask = m_tasks[0];
			m_tasks.RemoveAt(0);
			m_currentTask.Start();
		}
	}
}

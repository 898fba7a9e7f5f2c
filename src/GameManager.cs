using UnityEngine;

/// <summary>
/// The game's long-lived object: runs coroutines for code without an object of its own, keeps
/// the player's nickname set, knows whether the application is quitting and saves as it quits.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance { get; private set; }

	public static bool HasApplicationQuit { get; private set; }

	/// <summary>
	/// Opens the community view, where the player signs in, unless already signed in.
	/// </summary>
	public void LoginTK()
	{
		if (!KTAccountManager.isLoggedIn())
		{
			KTManager.ShowKT();
		}
	}

	/// <summary>
	/// Sets the online nickname; an empty name falls back to the local player name, then the
	/// default one.
	/// </summary>
	public void SetNickName(string nickName)
	{
		if (string.IsNullOrEmpty(nickName))
		{
			nickName = SaveGameManager.LocalPlayerName;
		}
		if (string.IsNullOrEmpty(nickName))
		{
			nickName = SaveGameManager.DefaultPlayerName;
		}
		OnlineManager.Instance.PlayerName = nickName;
	}

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Writes what changed since the last save (a gift bought, the rank screen's count), as the application ends.
	/// </summary>
	void OnApplicationQuit()
	{
		HasApplicationQuit = true;
		SaveGameManager.Save();
	}
}

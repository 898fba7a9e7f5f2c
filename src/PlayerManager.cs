using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, replaces and removes the players of a run. The local human player is Player.Instance.
/// A missing prefab gives a plain skier.
/// </summary>
public static class PlayerManager
{
	public enum PlayerType
	{
		Human_Local,
		Human_Remote,
		NPC
	}

	static Dictionary<PlayerType, Player> s_players = new Dictionary<PlayerType, Player>();
	static Dictionary<Player, Player> s_prefabOfPlayer = new Dictionary<Player, Player>();

	/// <summary>
	/// The prefab a player was spawned from (null for a plain skier).
	/// </summary>
	public static Player GetPrefab(Player player)
	{
		Player prefab = null;

		if (player)
			s_prefabOfPlayer.TryGetValue(player, out prefab);

		return prefab;
	}

	static Player CreatePlayer(Player prefab, Vector3 position, Quaternion rotation)
	{
		Player player;

		if (prefab)
		{
			player = Object.Instantiate(prefab, position, rotation);
			player.name = prefab.name;
		}
		else
		{
			GameObject playerObject = new GameObject("Player");
			playerObject.transform.position = position;
			playerObject.transform.rotation = rotation;
			playerObject.AddComponent<Actor_Skier>();
			playerObject.AddComponent<CircleCollider2D>();
			player = playerObject.AddComponent<Player>();
		}

		player.gameObject.SetActive(true);
		s_prefabOfPlayer[player] = prefab;
		return player;
	}

	static void Register(PlayerType playerType, Player player)
	{
		s_players[playerType] = player;

		if (playerType == PlayerType.Human_Local)
			Player.Instance = player;
	}

	public static Player SpawnPlayer(Player prefab, PlayerType playerType, Vector3 position, Quaternion rotation)
	{
		RemovePlayer(playerType);

		Player player = CreatePlayer(prefab, position, rotation);
		Register(playerType, player);
		return player;
	}

	/// <summary>
	/// Swaps a player for a new one of another prefab at the given pose, keeping its slot, its
	/// velocity and the given ignition.
	/// </summary>
	public static Player ReplacePlayer(Player oldPlayer, Player prefab, Vector3 position, Quaternion rotation, Vector2 velocity, FlamePowerup.Level ignitionLevel)
	{
		PlayerType playerType = PlayerType.Human_Local;

		foreach (KeyValuePair<PlayerType, Player> pair in s_players)
		{
			if (pair.Value == oldPlayer)
			{
				playerType = pair.Key;
				break;
			}
		}

		DestroyPlayer(oldPlayer);

		Player player = CreatePlayer(prefab, position, rotation);
		player.Actor.Velocity = velocity;

		if (ignitionLevel != FlamePowerup.Level.None)
			player.Ignite(ignitionLevel);

		Register(playerType, player);
		return player;
	}

	public static void RemovePlayer(PlayerType playerType)
	{
		Player player;

		if (!s_players.TryGetValue(playerType, out player))
			return;

		s_players.Remove(playerType);
		DestroyPlayer(player);

		if (playerType == PlayerType.Human_Local)
			Player.Instance = null;
	}

	static void DestroyPlayer(Player player)
	{
		if (!player)
			return;

		s_prefabOfPlayer.Remove(player);

		if (Player.Instance == player)
			Player.Instance = null;

		player.gameObject.SetActive(false);
		Object.Destroy(player.gameObject);
	}
}

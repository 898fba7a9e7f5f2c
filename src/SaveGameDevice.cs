/*
 * Records one device's identity and its own coin and token balances, stored as a table of nine
 * keys. A copy takes every field, while a merge raises only the two balances. Equality and hashing
 * use id and instanceId alone, so two records of a device compare equal whatever their balances or
 * names.
 */
using System;
using System.Collections;

/// <summary>
/// A device (an install) that has played this save, with the coins and tokens credited on it
/// outside transactions. A device is the pair of its id and instance id.
/// </summary>
public class SaveGameDevice : SaveGameElement<SaveGameDevice>, IEquatable<SaveGameDevice>
{
	public string id = string.Empty;
	public int instanceId;
	public int coins;
	public int tokens;
	public string playerName = string.Empty;
	public string deviceModel = string.Empty;
	public string deviceName = string.Empty;
	public string deviceOS = string.Empty;
	public string deviceStore = string.Empty;

	protected override void CopyFrom(SaveGameDevice other)
	{
		id = other.id;
		instanceId = other.instanceId;
		coins = other.coins;
		tokens = other.tokens;
		playerName = other.playerName;
		deviceModel = other.deviceModel;
		deviceName = other.deviceName;
		deviceOS = other.deviceOS;
		deviceStore = other.deviceStore;
	}

	/// <summary>
	/// Balances only grow through a merge.
	/// </summary>
	protected override bool MergeFrom(SaveGameDevice other)
	{
		// Each balance becomes the larger of the two. With 10 coins here, another copy's 7 keeps
		// 10, while its 12 raises the balance to 12 and reports a change. Names and device fields
		// are never merged.
		bool hasChanged = false;

		if (other.coins > coins)
		{
			coins = other.coins;
			hasChanged = true;
		}

		if (other.tokens > tokens)
		{
			tokens = other.tokens;
			hasChanged = true;
		}

		return hasChanged;
	}

	protected override void Save(Hashtable data)
	{
		data["id"] = id;
		data["instance_id"] = instanceId;
		data["coins"] = coins;
		data["tokens"] = tokens;
		data["player_name"] = playerName;
		data["device_model"] = deviceModel;
		data["device_name"] = deviceName;
		data["device_os"] = deviceOS;
		data["device_store"] = deviceStore;
	}

	protected override void Load(Hashtable data)
	{
		// Missing keys fall back to empty strings and zero, so a null or empty table gives a blank
		// device.
		id = HashtableUtils.GetString(data, "id", string.Empty);
		instanceId = HashtableUtils.GetInt(data, "instance_id", 0);
		coins = HashtableUtils.GetInt(data, "coins", 0);
		tokens = HashtableUtils.GetInt(data, "tokens", 0);
		playerName = HashtableUtils.GetString(data, "player_name", string.Empty);
		deviceModel = HashtableUtils.GetString(data, "device_model", string.Empty);
		deviceName = HashtableUtils.GetString(data, "device_name", string.Empty);
		deviceOS = HashtableUtils.GetString(data, "device_os", string.Empty);
		deviceStore = HashtableUtils.GetString(data, "device_store", string.Empty);
	}

	public bool Equals(SaveGameDevice other)
	{
		return other != null && id == other.id && instanceId == other.instanceId;
	}

	public override bool Equals(object other)
	{
		if (other is SaveGameDevice)
			return Equals((SaveGameDevice)other);

		// Any other object falls back to object's reference equality.
		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		// Agrees with Equals, since equal records share id and instanceId; a null id counts as 0.
		return (id != null ? id.GetHashCode() : 0) ^ instanceId;
	}

	public override string ToString()
	{
		return string.Format("{0}/{1}: {2} coins, {3} tokens ({4})", id, instanceId, coins, tokens, playerName);
	}
}

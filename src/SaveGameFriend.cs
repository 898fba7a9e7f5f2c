/*
 * Stores one friend id under the key id. It has no merge of its own, so merging never reports a
 * change, and two records are equal when their ids match.
 */
using System;
using System.Collections;

/// <summary>
/// A friend's online player id.
/// </summary>
public class SaveGameFriend : SaveGameElement<SaveGameFriend>, IEquatable<SaveGameFriend>
{
	public string id = string.Empty;

	protected override void CopyFrom(SaveGameFriend other)
	{
		id = other.id;
	}

	protected override void Save(Hashtable data)
	{
		data["id"] = id;
	}

	protected override void Load(Hashtable data)
	{
		id = HashtableUtils.GetString(data, "id", string.Empty);
	}

	public bool Equals(SaveGameFriend other)
	{
		return other != null && id == other.id;
	}

	public override bool Equals(object other)
	{
		if (other is SaveGameFriend)
			return Equals((SaveGameFriend)other);

		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		// A null id hashes to 0, matching Equals, where two null ids compare equal.
		return id != null ? id.GetHashCode() : 0;
	}

	public override string ToString()
	{
		return id;
	}
}

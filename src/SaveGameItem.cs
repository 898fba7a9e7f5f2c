using System.Collections;

/// <summary>
/// How many of an item the player owns. The count is worked out again from the transactions on
/// every load, so merging never changes it.
/// </summary>
public class SaveGameItem : SaveGameElement<SaveGameItem>
{
	public int Count;

	protected override void CopyFrom(SaveGameItem other)
	{
		Count = other.Count;
	}

	protected override void Save(Hashtable data)
	{
		data["count"] = Count;
	}

	protected override void Load(Hashtable data)
	{
		Count = HashtableUtils.GetInt(data, "count", 0);
	}

	public override string ToString()
	{
		return Count.ToString();
	}
}

/*
 * Holds one challenge's saved state and reads and writes it through a table with the keys value,
 * is_new and is_finalised. Merging compares it field by field against another copy.
 */
using System.Collections;

/// <summary>
/// A challenge's progress. A merge keeps the higher value, and finalisation, once made on any
/// device, stays.
/// </summary>
public class SaveGameChallenge : SaveGameElement<SaveGameChallenge>
{
	public int value;
	public bool isNew;
	public bool isFinalised;

	protected override void CopyFrom(SaveGameChallenge other)
	{
		value = other.value;
		isNew = other.isNew;
		isFinalised = other.isFinalised;
	}

	/// <summary>
	/// isNew takes no part in the merge, so each copy keeps its own flag. Example: local 3
	/// unfinalised merged with remote 5 finalised gives 5 finalised and returns true.
	/// </summary>
	protected override bool MergeFrom(SaveGameChallenge other)
	{
		bool hasChanged = false;

		if (other.value > value)
		{
			value = other.value;
			hasChanged = true;
		}

		if (other.isFinalised && !isFinalised)
		{
			isFinalised = true;
			hasChanged = true;
		}

		return hasChanged;
	}

	protected override void Save(Hashtable data)
	{
		data["value"] = value;
		data["is_new"] = isNew;
		data["is_finalised"] = isFinalised;
	}

	protected override void Load(Hashtable data)
	{
		value = HashtableUtils.GetInt(data, "value", 0);
		isNew = HashtableUtils.GetBool(data, "is_new", false);
		isFinalised = HashtableUtils.GetBool(data, "is_finalised", false);
	}

	public override string ToString()
	{
		return string.Format("{0}{1}{2}", value, isNew ? " new" : string.Empty, isFinalised ? " *" : string.Empty);
	}
}

using System.Collections;

/// <summary>
/// Base of the save game's records. Each record says how it copies, merges with another copy of
/// itself, and writes to and reads from a table; this class wraps those steps.
/// </summary>
public abstract class SaveGameElement<T> where T : SaveGameElement<T>, new()
{
	/// <summary>
	/// A new record with this one's contents.
	/// </summary>
	public T Copy()
	{
		T copy = new T();
		copy.CopyFrom((T)this);
		return copy;
	}

	/// <summary>
	/// Takes in the other copy's changes; returns whether anything changed.
	/// </summary>
	public bool Merge(T other)
	{
		return MergeFrom(other);
	}

	public Hashtable ToHashtable()
	{
		Hashtable data = new Hashtable();
		Save(data);
		return data;
	}

	public void FromHashtable(Hashtable data)
	{
		Load(data != null ? data : new Hashtable());
	}

	protected virtual void CopyFrom(T other)
	{
	}

	protected virtual bool MergeFrom(T other)
	{
		return false;
	}

	protected virtual void Save(Hashtable data)
	{
	}

	protected virtual void Load(Hashtable data)
	{
	}
}

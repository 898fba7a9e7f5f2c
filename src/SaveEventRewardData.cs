using System;
using System.Collections;

/// <summary>
/// One day of an event's sign-in rewards: its index in the series and how often it was signed.
/// Records are the same record when their index is.
/// </summary>
public class SaveEventRewardData : SaveGameElement<SaveEventRewardData>, IEquatable<SaveEventRewardData>
{
	public int Index;
	public int SignTimes;

	protected override void CopyFrom(SaveEventRewardData other)
	{
		Index = other.Index;
		SignTimes = other.SignTimes;
	}

	protected override bool MergeFrom(SaveEventRewardData other)
	{
		if (other.Index != Index || other.SignTimes <= SignTimes)
		{
			return false;
		}

		SignTimes = other.SignTimes;
		return true;
	}

	protected override void Save(Hashtable data)
	{
		data["index"] = Index;
		data["sign_times"] = SignTimes;
	}

	protected override void Load(Hashtable data)
	{
		Index = HashtableUtils.GetInt(data, "index", 0);
		SignTimes = HashtableUtils.GetInt(data, "sign_times", 0);
	}

	public bool Equals(SaveEventRewardData other)
	{
		return other != null && Index == other.Index;
	}

	public override bool Equals(object other)
	{
		if (other is SaveEventRewardData)
			return Equals((SaveEventRewardData)other);

		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		return Index;
	}
}

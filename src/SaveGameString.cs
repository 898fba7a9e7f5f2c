/*
 * A key/value string with a timestamp, merged by last-writer-wins. Equality and ordering use the
 * key only, so collections treat entries with the same key as the same setting whatever their
 * values.
 */
using System;
using System.Text;
using System.Collections;

public class SaveGameString :
        SaveGameElement<SaveGameString>,
        IEquatable<SaveGameString>,
        System.IComparable
{
    public string key;
    public string value;
    public int timestamp;

    // { key, value, timestamp }

    public SaveGameString()
    {
    }

    protected override void CopyFrom(SaveGameString other)
    {
        key = other.key;
        value = other.value;
        timestamp = other.timestamp;
    }

    /// <summary>
    /// The strictly newer timestamp wins, and ties keep the local value. For example, a local
    /// timestamp of 10 against an incoming 12 takes the incoming value, while 12 against 12 keeps
    /// the local one. The key itself is never merged.
    /// </summary>
    protected override bool MergeFrom(SaveGameString other)
    {
        if (other.timestamp > timestamp)
        {
            value = other.value;
            timestamp = other.timestamp;
            return true;
        }
        else
        {
            return false;
        }
    }

    protected override void Save(Hashtable data)
    {
        data["key"] = key;
        data["value"] = value;
        data["timestamp"] = timestamp;
    }

    protected override void Load(Hashtable data)
    {
        key = HashtableUtils.GetString(data, "key", string.Empty);
        value = HashtableUtils.GetString(data, "value", string.Empty);
        timestamp = HashtableUtils.GetInt(data, "timestamp", 0);
    }

    // === IEquatable interface ===

    public bool Equals(SaveGameString other)
    {
        // Only keys are compared; value and timestamp are ignored.
        return key == other.key;
    }

    // === Object methods ===

    public override bool Equals(object other)
    {
        if (other is SaveGameString)
            return Equals((SaveGameString)other);

        return base.Equals(other);
    }

    /// <summary>
    /// Any object that is not a SaveGameString makes this instance compare as greater. Otherwise
    /// the comparison is by key alone.
    /// </summary>
    public int CompareTo(object obj)
    {
        SaveGameString other = obj as SaveGameString;
        if (other == null)
            return 1;
        return key.CompareTo(other.key);
    }

    public override string ToString()
    {
        return StringUtils.Concat( key, ": ", value, " (", timestamp.ToString(), ")" );
    }
}

/*
 * Describes a reward waiting to be granted, keyed by a transaction id and carrying an item name,
 * count, reason and receive flag. Two rewards are equal when their transaction ids match, and
 * merging lets the incoming copy replace the payload as a whole.
 */
using System;
using System.Text;
using System.Collections;


public class SaveGamePendingReward :
        SaveGameElement<SaveGamePendingReward>,
        IEquatable<SaveGamePendingReward>
{
    public string transactionId = string.Empty;
    public string itemName = string.Empty;
    public int itemCount;
    public string reason = string.Empty;
    public bool receive;

    public SaveGamePendingReward()
    {
    }

    // { transactionId, itemName, itemCount, reason, receive }

    protected override void CopyFrom(SaveGamePendingReward other)
    {
        transactionId = other.transactionId;
        itemName = other.itemName;
        itemCount = other.itemCount;
        reason = other.reason;
        receive = other.receive;
    }

    /// <summary>
    /// With matching ids the other side wins outright: if any payload field differs, all four are
    /// overwritten together. A different id returns false and changes nothing.
    /// </summary>
    protected override bool MergeFrom(SaveGamePendingReward other)
    {
        // Invalid input.
        if (transactionId != other.transactionId)
            return false;

        bool hasChanged = false;

        // Merge every field.
        if (itemName != other.itemName ||
            itemCount != other.itemCount ||
            reason != other.reason ||
            receive != other.receive)
        {
            itemName = other.itemName;
            itemCount = other.itemCount;
            reason = other.reason;
            receive = other.receive;
            hasChanged = true;
        }

        return hasChanged;
    }

    /// <summary>
    /// Empty strings and a zero count are left out of the hashtable. Load defaults them back to
    /// empty and 0, so a save-then-load round trip still restores the same values.
    /// </summary>
    protected override void Save(Hashtable data)
    {
        data["transaction_id"] = transactionId;
        if (!string.IsNullOrEmpty(itemName))
            data["item_name"] = itemName;
        if (itemCount != 0)
            data["item_count"] = itemCount;
        if (!string.IsNullOrEmpty(reason))
            data["reason"] = reason;
        data["receive"] = receive;
    }

    /// <summary>
    /// Returns only the transaction id, enough to identify the reward without its item details.
    /// </summary>
    public Hashtable ToHashtableWithoutPayload()
    {
        return new Hashtable()
        {
            { "transaction_id", transactionId },
        };
    }

    protected override void Load(Hashtable data)
    {
        transactionId = HashtableUtils.GetString(data, "transaction_id", string.Empty);
        itemName = HashtableUtils.GetString(data, "item_name", string.Empty);
        itemCount = HashtableUtils.GetInt(data, "item_count", 0);
        reason = HashtableUtils.GetString(data, "reason", string.Empty);
        receive = HashtableUtils.GetBool(data, "receive", false);
    }

    // === IEquatable interface ===

    public bool Equals(SaveGamePendingReward other)
    {
        // Identity is the transaction id alone, so payload differences don't affect equality.
        return transactionId == other.transactionId;
    }

    // === Object methods ===

    public override bool Equals(object other)
    {
        if (other is SaveGamePendingReward)
            return Equals((SaveGamePendingReward)other);

        return base.Equals(other);
    }

    /// <summary>
    /// For example, id "t7" with item "gem", count 2, no reason and receive true gives "t7, gem 2,
    /// True".
    /// </summary>
    public override string ToString()
    {
        string s = transactionId;

        if (!string.IsNullOrEmpty(itemName))
            s += string.Format(", {0} {1}", itemName, itemCount);

        if (!string.IsNullOrEmpty(reason))
            s += string.Format(", {0}", reason);

        s += string.Format(", {0}", receive);

        return s;
    }
}

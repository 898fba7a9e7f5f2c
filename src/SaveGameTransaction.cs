/*
 * Represents a purchase-style transaction, keyed by id, with coin, token, item and retry counts.
 * Entries with the same id are equal, and merging lets the incoming copy overwrite all counts
 * together. Zero and empty fields are omitted when saving and restored as defaults when loading.
 */
using System;
using System.Text;
using System.Collections;

public class SaveGameTransaction :
        SaveGameElement<SaveGameTransaction>,
        IEquatable<SaveGameTransaction>
{
    public string id;
    public string itemName = string.Empty;
    public int coins;
    public int tokens;
    public int itemCount;
    public int tryCount;

    public SaveGameTransaction()
    {
    }

    // { id, itemName, itemCount, tryCount}

    protected override void CopyFrom(SaveGameTransaction other)
    {
        id = other.id;
        coins = other.coins;
        tokens = other.tokens;
        itemName = other.itemName;
        itemCount = other.itemCount;
        tryCount = other.tryCount;
    }

    /// <summary>
    /// When the ids match and any field differs, every field but the id is taken from the other
    /// side at once. A different id returns false without touching anything.
    /// </summary>
    protected override bool MergeFrom(SaveGameTransaction other)
    {
        // Invalid input.
        if (id != other.id)
            return false;

        bool hasChanged = false;

        // Merge every field.
        if (coins != other.coins ||
            tokens != other.tokens ||
            itemName != other.itemName ||
            itemCount != other.itemCount ||
            tryCount != other.tryCount)
        {
            coins = other.coins;
            tokens = other.tokens;
            itemName = other.itemName;
            itemCount = other.itemCount;
            tryCount = other.tryCount;
            hasChanged = true;
        }

        return hasChanged;
    }

    /// <summary>
    /// Zero counts and an empty item name are skipped. The retry count is stored under
    /// "item_tryCount", which Load reads back.
    /// </summary>
    protected override void Save(Hashtable data)
    {
        data["id"] = id;
        if (coins != 0)
            data["coins"] = coins;
        if (tokens != 0)
            data["tokens"] = tokens;
        if (!string.IsNullOrEmpty(itemName))
            data["item_name"] = itemName;
        if (itemCount != 0)
            data["item_count"] = itemCount;
        if (tryCount != 0)
            data["item_tryCount"] = tryCount;
    }

    /// <summary>
    /// Returns a table holding only the id, without coins, tokens or item data.
    /// </summary>
    public Hashtable ToHashtableWithoutPayload()
    {
        return new Hashtable()
        {
            { "id", id },
        };
    }

    protected override void Load(Hashtable data)
    {
        id = HashtableUtils.GetString(data, "id", string.Empty);
        coins = HashtableUtils.GetInt(data, "coins", 0);
        tokens = HashtableUtils.GetInt(data, "tokens", 0);
        itemName = HashtableUtils.GetString(data, "item_name", string.Empty);
        itemCount = HashtableUtils.GetInt(data, "item_count", 0);
        tryCount = HashtableUtils.GetInt(data, "item_tryCount", 0);
    }

    // === IEquatable interface ===

    public bool Equals(SaveGameTransaction other)
    {
        // Equality uses the id only, so payload differences don't affect it.
        return id == other.id;
    }

    // === Object methods ===

    public override bool Equals(object other)
    {
        if (other is SaveGameTransaction)
            return Equals((SaveGameTransaction)other);

        return base.Equals(other);
    }

    /// <summary>
    /// Fields that are zero or empty are left out. For example, id "t1" with 5 coins and nothing
    /// else gives "t1, 5 coins".
    /// </summary>
    public override string ToString()
    {
        string s = id;

        if (coins != 0)
            s += string.Format(", {0} coins", coins);

        if (tokens != 0)
            s += string.Format(", {0} tokens", tokens);

        if (!string.IsNullOrEmpty(itemName))
            s += string.Format(", {0} {1}", itemName, itemCount);

        if (!string.IsNullOrEmpty(itemName))
            s += string.Format(", {0} {1} tryCount", itemName, tryCount);

        return s;
    }
}

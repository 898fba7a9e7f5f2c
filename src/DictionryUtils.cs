/*
 * Extension helpers on IDictionary that hand back the same dictionary so calls can chain. They
 * differ only in how an existing key is treated: kept, overwritten, read with a fallback, or
 * merged from a sequence.
 */
using System.Collections.Generic;

public static class DictionryUtils
{
    public static IDictionary<TKey, TValue> TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dict,
        TKey key, TValue value)
    {
        // An existing key keeps its old value, so a duplicate does not throw the way
        // IDictionary.Add does.
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, value);
        }

        return dict;
    }

    public static IDictionary<TKey, TValue> AddOrPeplace<TKey, TValue>(this IDictionary<TKey, TValue> dict,
        TKey key, TValue value)
    {
        dict[key] = value;
        return dict;
    }

    public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dict,
        TKey key, TValue defaultValue = default(TValue))
    {
        return dict.ContainsKey(key) ? dict[key] : defaultValue;
    }

    public static IDictionary<TKey, TValue> AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dict,
        IEnumerable<KeyValuePair<TKey, TValue>> values,
        bool replaceExisted)
    {
        foreach (var value in values)
        {
            // With replaceExisted false, duplicates inside values keep the first pair: (a,1) then
            // (a,2) into an empty dictionary leaves a=1.
            if (!dict.ContainsKey(value.Key) || replaceExisted)
            {
                dict[value.Key] = value.Value;
            }
        }

        return dict;
    }
}

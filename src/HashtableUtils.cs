/*
 * Each typed getter fetches the raw entry through GetValue, tests its runtime type in a fixed
 * order and converts it, otherwise falling back to the caller's default or a fresh empty
 * collection. Strings are parsed with the invariant culture, so the device's locale does not
 * change how "2.5" reads.
 */
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Typed reads from a decoded JSON table. A missing key, a null table or a value of another type
/// gives the default value (an empty collection for collections). Numbers decode as double, so
/// they are read from any numeric type.
/// </summary>
public static class HashtableUtils
{
	public static ArrayList GetArrayList(Hashtable data, string key)
	{
		ArrayList value = GetValue(data, key) as ArrayList;
		// A new empty list is returned on each miss, so adding to it stores nothing in the table.
		return value != null ? value : new ArrayList();
	}

	public static Hashtable GetHashtable(Hashtable data, string key)
	{
		Hashtable value = GetValue(data, key) as Hashtable;
		return value != null ? value : new Hashtable();
	}

	public static string GetString(Hashtable data, string key, string defaultValue)
	{
		object value = GetValue(data, key);
		if (value == null)
		{
			return defaultValue;
		}
		string stringValue = value as string;
		// Non-string values are formatted with the invariant culture; for example, a double 2.5
		// becomes "2.5".
		return stringValue != null ? stringValue : Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public static int GetInt(Hashtable data, string key, int defaultValue)
	{
		object value = GetValue(data, key);
		if (value is double)
		{
			// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
			return (int)(double)value;
		}
		if (value is float)
		{
			return (int)(float)value;
		}
		if (value is int)
		{
			return (int)value;
		}
		if (value is long)
		{
			return (int)(long)value;
		}
		int result;
		// Only whole-number strings parse here; "2.5" fails and yields the default.
		if (value is string && int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	public static float GetFloat(Hashtable data, string key, float defaultValue)
	{
		object value = GetValue(data, key);
		if (value is double)
		{
			return (float)(double)value;
		}
		if (value is float)
		{
			return (float)value;
		}
		if (value is int)
		{
			return (int)value;
		}
		if (value is long)
		{
			return (long)value;
		}
		float result;
		if (value is string && float.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	public static bool GetBool(Hashtable data, string key, bool defaultValue)
	{
		object value = GetValue(data, key);
		if (value is bool)
		{
			return (bool)value;
		}
		bool result;
		// bool.TryParse accepts "true" or "false" in any letter case, while a numeric 1 or 0 is
		// not a bool and gives the default.
		if (value is string && bool.TryParse((string)value, out result))
		{
			return result;
		}
		return defaultValue;
	}

	private static object GetValue(Hashtable data, string key)
	{
		if (data == null || key == null)
		{
			return null;
		}
		// Hashtable's indexer returns null for a missing key instead of throwing, which every
		// getter treats as absent.
		return data[key];
	}
}

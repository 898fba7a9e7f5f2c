// Stand-in for the MiniJSON library: JSON text to and from Hashtable (objects), ArrayList (arrays), double (numbers), bool, string and null; decoding on System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
	/// <summary>
	/// The value the JSON text holds, or null when it is not valid JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return Convert(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = Convert(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Convert(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	/// <summary>
	/// The value as JSON text, or null when it holds something JSON cannot carry.
	/// </summary>
	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		return jsonEncode(json, builder) ? builder.ToString() : null;
	}

	/// <summary>
	/// Appends the value as JSON text to builder; false when it holds something JSON cannot carry
	/// (anything but dictionaries, lists, strings, characters, numbers, booleans and null).
	/// </summary>
	public static bool jsonEncode(object json, StringBuilder builder)
	{
		return SerializeValue(json, builder);
	}

	static bool SerializeValue(object value, StringBuilder builder)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string || value is char)
		{
			SerializeString(value.ToString(), builder);
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is IDictionary)
		{
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first) builder.Append(',');
				SerializeString(entry.Key.ToString(), builder);
				builder.Append(':');
				if (!SerializeValue(entry.Value, builder)) return false;
				first = false;
			}
			builder.Append('}');
		}
		else if (value is IList)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IList)value)
			{
				if (!first) builder.Append(',');
				if (!SerializeValue(item, builder)) return false;
				first = false;
			}
			builder.Append(']');
		}
		else if (value is float)
		{
			builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is double)
		{
			builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ulong || value is ushort || value is decimal)
		{
			builder.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else
		{
			return false;
		}
		return true;
	}

	static void SerializeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < 32 || c > 126)
					{
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else
					{
						builder.Append(c);
					}
					break;
			}
		}
		builder.Append('"');
	}
}

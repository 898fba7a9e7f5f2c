using System.Collections;

public static class MiniJsonExtensions
{
	/// <summary>
	/// Decodes a JSON object; anything else (or bad JSON) gives an empty table.
	/// </summary>
	public static Hashtable hashtableFromJson(this string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return new Hashtable();
		}
		Hashtable data = MiniJSON.jsonDecode(json) as Hashtable;
		return data != null ? data : new Hashtable();
	}
}

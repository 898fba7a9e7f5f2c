using System.Text;

public static class StringUtils
{
	public static string Concat(params string[] values)
	{
		return string.Concat(values);
	}

	/// <summary>
	/// Drops the UTF-16 surrogate characters (characters outside the basic plane, such as emoji).
	/// </summary>
	public static string StripUnicodeSurrogates(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return value;
		}

		StringBuilder sb = new StringBuilder(value.Length);
		foreach (char c in value)
		{
			if (!char.IsSurrogate(c))
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}
}

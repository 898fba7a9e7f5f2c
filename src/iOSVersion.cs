using System.Text.RegularExpressions;
using UnityEngine;

public class iOSVersion
{
	/// <summary>
	/// The patch group takes at most one digit. For example, "iPhone OS 12.4.1" gives 12, 4 and 1,
	/// and "OS 12.4.10" gives patch 1.
	/// </summary>
	private static Regex versionMatcher = new Regex(@"OS\ (\d+)\.(\d+)\.?(\d?)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

	/// <summary>
	/// Gets iOS version of the client machine.
	/// </summary>
	/// <returns>An array of integers containing the major, minor and patch version</returns>
	public static int[] Get()
	{
		int[] versionOut = new int[3];

		Match versionMatch = versionMatcher.Match(SystemInfo.operatingSystem);

		for (int i = 0; i < 3; ++i)
		{
			// Each missing or unparsable part is left as 0. For example, "OS 9.3" gives {9, 3, 0},
			// and no match gives {0, 0, 0}.
			if (versionMatch != null
				&& i < versionMatch.Groups.Count
				&& versionMatch.Groups[i + 1].Success
				&& System.Int32.TryParse(versionMatch.Groups[i + 1].Value, out versionOut[i]))
			{
			}
			else
			{
				versionOut[i] = 0;
			}
		}

		return versionOut;
	}
}

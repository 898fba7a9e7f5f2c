using System.Collections.Generic;

/// <summary>
/// Paths, under the streaming assets folder, of the data files the game reads by name.
/// </summary>
public static class ResourceConfig
{
	public static Dictionary<string, string> ReferCsvDic = new Dictionary<string, string>()
	{
		{ "Mod", "Config/mod.txt" },
		{ "LeadBoard", "Config/leaderboard_percentage.txt" },
	};
}

/// <summary>
/// Row types of the CSV tables under StreamingAssets/Config that CSVDataMananger loads.
/// </summary>
public static class CSVData
{
	/// <summary>
	/// Challenge types named in the type column of item_achievements.txt.
	/// </summary>
	public enum CHALTYPE
	{
		SINGLE
	}

	/// <summary>
	/// A row of item_achievements.txt.
	/// </summary>
	public class ChallengeData
	{
		public string name;
		public string key;
		public string description;
		public int unlockLevel;
		public int count;
		public CHALTYPE type;
	}

	/// <summary>
	/// A row of map_push.txt: the map promoted once the total stars reach unlockLevel.
	/// </summary>
	public class MapPushData
	{
		public string name;
		public int unlockLevel;
	}
}

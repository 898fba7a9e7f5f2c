using System;

public static class TimeUtils
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static int GetCurrentUnixTimestamp()
	{
		return (int)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
	}
}

using System;

/// <summary>
/// One ad network's caps: views before moving on in a cycle, and views per session (-1 for no cap).
/// </summary>
[Serializable]
public class OnlineAdManagerConfig
{
	public int cycleCap = 1;

	public int sessionCap = -1;
}

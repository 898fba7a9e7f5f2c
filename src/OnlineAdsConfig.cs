using System;
using System.Collections.Generic;

/// <summary>
/// The ad settings sent online: the order of the ad networks, each network's caps, whether views
/// cycle through the networks, and the zones that show no ads.
/// </summary>
[Serializable]
public class OnlineAdsConfig
{
	public List<string> Queue = new List<string>();

	public Dictionary<string, OnlineAdManagerConfig> ManagerConfigDict = new Dictionary<string, OnlineAdManagerConfig>();

	public bool Cycle = true;

	public List<string> IgnoredZones = new List<string>();
}

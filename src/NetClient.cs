using System;
using UnityEngine;

/// <summary>
/// The client side of a multiplayer match: holds the blackboard shared with the match host and
/// reports each update of it. No match host is reachable from this build, so no update arrives.
/// </summary>
public class NetClient : Singleton<NetClient>
{
	public Action<ClientBlackboard> BlackboardUpdated;

	private ClientBlackboard m_clientBlackboard = new ClientBlackboard();

	public ClientBlackboard ClientBlackboard { get { return m_clientBlackboard; } }
}

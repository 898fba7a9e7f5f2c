using System.Net;
using UnityEngine;

/// <summary>
/// Shows an IP address; setting IP writes its ToString form to addressLabel.
/// </summary>
public class GUIElement_NetAddress : GUIElement_Base
{
	public UILabel addressLabel;

	private IPAddress m_addr;

	public IPAddress IP
	{
		get { return m_addr; }
		set
		{
			m_addr = value;
			addressLabel.text = m_addr.ToString();
		}
	}
}

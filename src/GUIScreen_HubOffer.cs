using UnityEngine;

/// <summary>
/// The screen of offers to earn coins, opened for a named offer zone.
/// </summary>
public class GUIScreen_HubOffer : GUIScreen
{
	string m_zoneId = string.Empty;

	public void ShowForZone(string zoneId)
	{
		m_zoneId = zoneId;
		GUIScreenManager.PushScreen(this);
	}

	public override void OnOpening()
	{
		base.OnOpening();
		AnalyticsManager.SendEvent("offer_opened", "zone", m_zoneId);
	}

	public override bool OnBack()
	{
		return GUIScreenManager.PopScreen();
	}
}

// Stand-in for the publisher SDK's Yodo1U3dAnalytics: every analytics call is logged to an in-memory list and to standard error.
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Each call is turned into one text entry, appended to s_events in call order and passed to
/// Yodo1U3dSDKCallbacks.Log, where the SDK would report to its service. onSaveTrack gathers
/// properties per event name in s_tracks; onSubmitTrack logs them in save order and clears them, or
/// logs {} for an unsaved name.
/// </summary>
public static class Yodo1U3dAnalytics
{
	static readonly List<string> s_events = new List<string>();
	static readonly Dictionary<string, List<KeyValuePair<string, object>>> s_tracks = new Dictionary<string, List<KeyValuePair<string, object>>>();

	/// <summary>
	/// Every event logged so far, oldest first, e.g. "customEvent AD_STATE {FAIL=1}".
	/// </summary>
	public static IReadOnlyList<string> LoggedEvents
	{
		get { return s_events; }
	}

	static void Log(string entry)
	{
		s_events.Add(entry);
		Yodo1U3dSDKCallbacks.Log("analytics " + entry);
	}

	static string Format<T>(IEnumerable<KeyValuePair<string, T>> properties)
	{
		StringBuilder sb = new StringBuilder("{");
		bool first = true;
		foreach (KeyValuePair<string, T> pair in properties)
		{
			if (!first) sb.Append(", ");
			sb.Append(pair.Key).Append('=').Append(pair.Value);
			first = false;
		}
		return sb.Append('}').ToString();
	}

	public static void customEvent(string eventId, Dictionary<string, string> eventData)
	{
		Log("customEvent " + eventId + " " + Format(eventData ?? new Dictionary<string, string>()));
	}

	/// <summary>
	/// Keeps a property for the event; the event is logged with all its kept properties by
	/// onSubmitTrack.
	/// </summary>
	public static void onSaveTrack(string eventName, string propertyName, object propertyValue)
	{
		List<KeyValuePair<string, object>> properties;
		if (!s_tracks.TryGetValue(eventName, out properties))
		{
			properties = new List<KeyValuePair<string, object>>();
			s_tracks[eventName] = properties;
		}
		properties.Add(new KeyValuePair<string, object>(propertyName, propertyValue));
	}

	public static void onSubmitTrack(string eventName)
	{
		List<KeyValuePair<string, object>> properties;
		if (!s_tracks.TryGetValue(eventName, out properties))
		{
			properties = new List<KeyValuePair<string, object>>();
		}
		s_tracks.Remove(eventName);
		Log("track " + eventName + " " + Format(properties));
	}

	public static void setPlayerLevel(int level)
	{
		Log("setPlayerLevel " + level);
	}

	public static void onRechargeRequest(Yodo1U3dDMPPay pay)
	{
		Log("onRechargeRequest order=" + pay.OrderId + " product=" + pay.ProductId + " name=" + pay.ProductName + " price=" + pay.ProductPrice + " " + pay.CurrencyType + " coin=" + pay.Coin + " channel=" + pay.PayChannel);
	}

	public static void onRechargeSuccess(string orderId)
	{
		Log("onRechargeSuccess order=" + orderId);
	}

	public static void onGameReward(double virtualCurrencyAmount, string reason, int source)
	{
		Log("onGameReward amount=" + virtualCurrencyAmount + " reason=" + reason + " source=" + source);
	}

	public static void onPurchanseGamecoin(string item, int number, double price)
	{
		Log("onPurchanseGamecoin item=" + item + " number=" + number + " price=" + price);
	}

	public static void onUseItem(string item, int number, double price)
	{
		Log("onUseItem item=" + item + " number=" + number + " price=" + price);
	}

	public static void missionBegin(string missionId)
	{
		Log("missionBegin " + missionId);
	}

	public static void missionCompleted(string missionId)
	{
		Log("missionCompleted " + missionId);
	}

	public static void missionFailed(string missionId, string cause)
	{
		Log("missionFailed " + missionId + " cause=" + cause);
	}
}

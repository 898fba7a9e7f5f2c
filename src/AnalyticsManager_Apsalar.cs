/// <summary>
/// Analytics manager whose event overrides do nothing, so base transaction events are dropped too.
/// </summary>
public class AnalyticsManager_Apsalar : AnalyticsManager
{
#region Overrides of Base Methods
    protected override void DoSendEvent(string eventName)
    {
    }
    protected override void DoSendEvent(string eventName, params object[] keyValueParams)
    {
    }
    #endregion
}

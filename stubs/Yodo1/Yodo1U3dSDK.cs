// Stand-in for the publisher SDK's Yodo1U3dSDK: starting the SDK and registering its share, game-centre and activation callbacks.
public static class Yodo1U3dSDK
{
	public delegate void ShareDelegate(bool result, Yodo1U3dConstants.Yodo1SNSType shareType);
	public delegate void GameCenterLoginStatusDelegate(bool available);
	public delegate void ActivityVerifyDelegate(Yodo1U3dActivationCodeData data);

	internal static ShareDelegate s_shareDelegate;
	internal static GameCenterLoginStatusDelegate s_gameCenterLoginStatusDelegate;
	internal static ActivityVerifyDelegate s_activityVerifyDelegate;

	/// <summary>
	/// The configuration the SDK was started with; null until InitWithConfig.
	/// </summary>
	public static Yodo1U3dInitConfig InitConfig { get; private set; }

	public static void InitWithConfig(Yodo1U3dInitConfig config)
	{
		InitConfig = config;
		Yodo1U3dSDKCallbacks.Log("InitWithConfig appKey=" + config.AppKey + " region=" + config.RegionCode + " gameType=" + config.GameType);
	}

	public static void setShareDelegate(ShareDelegate action)
	{
		s_shareDelegate = action;
	}

	public static void setGameCenterLoginStatusDelegate(GameCenterLoginStatusDelegate action)
	{
		s_gameCenterLoginStatusDelegate = action;
	}

	public static void setActivityVerifyDelegate(ActivityVerifyDelegate action)
	{
		s_activityVerifyDelegate = action;
	}
}

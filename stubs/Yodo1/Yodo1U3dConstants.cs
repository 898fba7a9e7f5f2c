// Stand-in for the publisher SDK's Yodo1U3dConstants: the enums its calls and callbacks carry.
using System;

public class Yodo1U3dConstants
{
	/// <summary>
	/// Ad events; each value is the result code the SDK reports for it.
	/// </summary>
	public enum AdEvent
	{
		AdEventLoadFail = -1,
		AdEventClose = 0,
		AdEventFinish = 1,
		AdEventClick = 2,
		AdEventLoaded = 3,
		AdEventShowSuccess = 4,
		AdEventShowFail = 5,
		AdEventPurchase = 6,
	}

	public enum PayEvent
	{
		PayCancel = 0,
		PaySuccess = 1,
		PayFail = 2,
	}

	public enum PayType
	{
		PayTypeSMS = 0,
		PayTypeChannel = 1,
	}

	public enum LoginType
	{
		Channel = 0,
		QQ = 1,
		Wechat = 2,
		Guest = 4,
	}

	public enum GameType
	{
		OFFLINE = 0,
		ONLINE = 1,
	}

	[Flags]
	public enum BannerAdAlign
	{
		BannerAdAlignLeft = 1 << 0,
		BannerAdAlignHorizontalCenter = 1 << 1,
		BannerAdAlignRight = 1 << 2,
		BannerAdAlignTop = 1 << 3,
		BannerAdAlignVerticalCenter = 1 << 4,
		BannerAdAlignBottom = 1 << 5,
	}

	[Flags]
	public enum Yodo1SNSType
	{
		Yodo1SNSTypeNone = 0,
		Yodo1SNSTypeTencentQQ = 1 << 0,
		Yodo1SNSTypeWeixinMoments = 1 << 1,
		Yodo1SNSTypeWeixinContacts = 1 << 2,
		Yodo1SNSTypeSinaWeibo = 1 << 3,
	}
}

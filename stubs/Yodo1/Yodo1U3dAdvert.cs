// Stand-in for the publisher SDK's Yodo1U3dAdvert: ads. A rewarded video is always ready and, when shown, reports it finished; an interstitial shows; the banner is only recorded.
using System;

public static class Yodo1U3dAdvert
{
	static Action<Yodo1U3dConstants.AdEvent> s_interstitialAdDelegate;
	static Action<Yodo1U3dConstants.AdEvent> s_rewardVideoDelegate;
	static Action<Yodo1U3dConstants.AdEvent> s_bannerDelegate;

	public static bool BannerShown { get; private set; }

	public static void SetInterstitialAdDelegate(Action<Yodo1U3dConstants.AdEvent> action)
	{
		s_interstitialAdDelegate = action;
	}

	public static void SetRewardVideoDelegate(Action<Yodo1U3dConstants.AdEvent> action)
	{
		s_rewardVideoDelegate = action;
	}

	public static void SetBannerdDelegate(Action<Yodo1U3dConstants.AdEvent> action)
	{
		s_bannerDelegate = action;
	}

	public static void SetBannerAlign(Yodo1U3dConstants.BannerAdAlign align)
	{
		Yodo1U3dSDKCallbacks.Log("SetBannerAlign " + align);
	}

	public static void ShowBanner()
	{
		BannerShown = true;
		Yodo1U3dSDKCallbacks.Log("ShowBanner");
	}

	public static void HideBanner()
	{
		BannerShown = false;
		Yodo1U3dSDKCallbacks.Log("HideBanner");
	}

	public static bool VideoIsReady()
	{
		return true;
	}

	/// <summary>
	/// The video plays to its end: AdEventFinish reaches the rewarded-video delegate on the next
	/// frame.
	/// </summary>
	public static void ShowRewardVideo()
	{
		Yodo1U3dSDKCallbacks.Log("ShowRewardVideo -> finished");
		Yodo1U3dSDKCallbacks.Post(() => Report(s_rewardVideoDelegate, Yodo1U3dConstants.AdEvent.AdEventFinish));
	}

	/// <summary>
	/// The interstitial shows (AdEventShowSuccess) and is closed (AdEventClose), reported on the
	/// next frame.
	/// </summary>
	public static void ShowInterstitialAd()
	{
		Yodo1U3dSDKCallbacks.Log("ShowInterstitialAd -> shown");
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			Report(s_interstitialAdDelegate, Yodo1U3dConstants.AdEvent.AdEventShowSuccess);
			Report(s_interstitialAdDelegate, Yodo1U3dConstants.AdEvent.AdEventClose);
		});
	}

	static void Report(Action<Yodo1U3dConstants.AdEvent> handler, Yodo1U3dConstants.AdEvent adEvent)
	{
		if (handler != null)
		{
			handler(adEvent);
		}
	}
}

/*
 * Routes result callbacks, each identified by an ad-type flag and a numeric result code, to C#
 * handlers. Each ad type has its own delegate type, one static slot and a setter. Callback
 * converts the code with getAdEvent and invokes the slot chosen by the flag, and OnDestroy empties
 * every slot.
 */
using UnityEngine;

public class Yodo1U3dAdvertDelegate {

	/// <summary>
	/// These are the flag values Callback matches on to pick a handler, one distinct code from 1001
	/// to 1006 per ad type.
	/// </summary>
	public const int Yodo1U3dSDK_ResulType_Banner=1001;
	public const int Yodo1U3dSDK_ResulType_Interstitial=1002;
	public const int Yodo1U3dSDK_ResulType_Video=1003;
	public const int Yodo1U3dSDK_ResulType_IapInterstitial=1004;
	public const int Yodo1U3dSDK_ResulType_Splash=1005;
    public const int Yodo1U3dSDK_ResulType_Native=1006;

	public delegate void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent);
	public delegate void BannerdDelegate(Yodo1U3dConstants.AdEvent adEvent);
	public delegate void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent);
	public delegate void SplashAdvertDelegate(Yodo1U3dConstants.AdEvent adEvent);
	public delegate void IapInterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent);
    public delegate void NativeAdDelegate(Yodo1U3dConstants.AdEvent adEvent);

	/// <summary>
	/// Each static slot holds a single handler per ad type, shared across the app until it is
	/// replaced or cleared.
	/// </summary>
	private static InterstitialAdDelegate _interstitialAdDelegate;
	private static BannerdDelegate _bannerdDelegate;
	private static RewardVideoDelegate _rewardVideoDelegate;
	private static SplashAdvertDelegate _splashAdvertDelegate;
	private static IapInterstitialAdDelegate _iapInterstitialAdDelegate;
    private static NativeAdDelegate _nativeAdDelegate;

	/// <summary>
	/// The setter assigns rather than adds, so a second call replaces the earlier handler and
	/// passing null unregisters it.
	/// </summary>
	public static void setInterstitialAdDelegate(InterstitialAdDelegate action) {
		_interstitialAdDelegate = action;
	}

	public static void setBannerdDelegate(BannerdDelegate action) {
		_bannerdDelegate = action;
	}

	public static void setRewardVideoDelegate(RewardVideoDelegate action) {
		_rewardVideoDelegate = action;
	}

	public static void setSplashAdvertDelegate(SplashAdvertDelegate action) {
		_splashAdvertDelegate = action;
	}

	public static void setIapInterstitialAdDelegate(IapInterstitialAdDelegate action) {
		_iapInterstitialAdDelegate = action;
	}

    public static void setNativeAdDelegate(NativeAdDelegate action) {
        _nativeAdDelegate = action;
    }

	/// <summary>
	/// This class is not a MonoBehaviour, so Unity never calls this method on its own. It must be
	/// invoked explicitly to drop all six handlers.
	/// </summary>
	public static void OnDestroy() {
		_interstitialAdDelegate		= null;
		_bannerdDelegate			= null;
		_rewardVideoDelegate		= null;
		_iapInterstitialAdDelegate	= null;
        _nativeAdDelegate           = null;
		_splashAdvertDelegate		= null;
	}

	/// <summary>
	/// A flag with no matching case, or a slot that is still null, is ignored without error. For
	/// example, Callback(1003, 1) hands AdEventFinish to the reward video handler.
	/// </summary>
	public static void Callback(int flag, int resultCode) {
		switch (flag) {        
            case Yodo1U3dSDK_ResulType_Interstitial:
                if(_interstitialAdDelegate != null) {
                    _interstitialAdDelegate(getAdEvent(resultCode));
                }
                break;
			case Yodo1U3dSDK_ResulType_Banner:
				if(_bannerdDelegate != null) {
					_bannerdDelegate(getAdEvent(resultCode));
				}
                break;
            case Yodo1U3dSDK_ResulType_Video:
                if(_rewardVideoDelegate != null) {
                    _rewardVideoDelegate(getAdEvent(resultCode));
                }
                break;
			case Yodo1U3dSDK_ResulType_IapInterstitial:
				if(_iapInterstitialAdDelegate != null) {
					_iapInterstitialAdDelegate(getAdEvent(resultCode));
				}
				break;
            case Yodo1U3dSDK_ResulType_Native:
				if(_nativeAdDelegate != null) {
					_nativeAdDelegate(getAdEvent(resultCode));
				}
                break;
	        case Yodo1U3dSDK_ResulType_Splash:
				if(_splashAdvertDelegate != null) {
					_splashAdvertDelegate(getAdEvent(resultCode));
				}
				break;
		}
	}

	/// <summary>
	/// Codes 0 to 6 map to close, finish, click, loaded, show success, show fail and purchase. The
	/// value -1, and any other unlisted value such as 7, becomes AdEventLoadFail.
	/// </summary>
	public static Yodo1U3dConstants.AdEvent getAdEvent(int value) {
        switch (value) {
            case 0:
                return Yodo1U3dConstants.AdEvent.AdEventClose;
            case 1:
                return Yodo1U3dConstants.AdEvent.AdEventFinish;
            case 2:
                return Yodo1U3dConstants.AdEvent.AdEventClick;
            case 3:
                return Yodo1U3dConstants.AdEvent.AdEventLoaded;
            case 4:
                return Yodo1U3dConstants.AdEvent.AdEventShowSuccess;
            case 5:
                return Yodo1U3dConstants.AdEvent.AdEventShowFail;
            case 6:
				return Yodo1U3dConstants.AdEvent.AdEventPurchase;
            case -1:
				return Yodo1U3dConstants.AdEvent.AdEventLoadFail;
            default:
				return Yodo1U3dConstants.AdEvent.AdEventLoadFail;
        }
    }
}

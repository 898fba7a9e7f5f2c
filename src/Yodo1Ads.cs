/*
 * Demo screen for the advert SDK. Start registers one handler each for interstitial, reward video
 * and banner events. OnGUI draws five stacked buttons that show the interstitial, show the reward
 * video, show or hide the banner, and query whether a video is ready. Pressing Escape reloads the
 * demo scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Yodo1Ads : MonoBehaviour {

	void Start () {
		Yodo1U3dAdvert.SetInterstitialAdDelegate(InterstitialAdDelegate);
		Yodo1U3dAdvert.SetRewardVideoDelegate(RewardVideoDelegate);
		Yodo1U3dAdvert.SetBannerdDelegate(BannerdDelegate);
	}
	void Update () {
		// Unity also reports the Android back key as Escape, so the back key reloads the demo
		// scene by name too.
		if(Input.GetKeyUp(KeyCode.Escape)){
			SceneManager.LoadScene("Yodo1Demo");
		}
	}

	/// <summary>
	/// 插屏
	/// </summary>
	private void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent) {
		switch(adEvent) {
	        case Yodo1U3dConstants.AdEvent.AdEventClick:
	       		break;
		    case Yodo1U3dConstants.AdEvent.AdEventClose:
		    	break;
	    }
	}

	/// <summary>
	/// 视频广告
	/// </summary>
	/// <param name="adEvent">Ad event.</param>
	void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent) {
		switch(adEvent) {
			case Yodo1U3dConstants.AdEvent.AdEventLoadFail:
				break;
			case Yodo1U3dConstants.AdEvent.AdEventLoaded:
				break;
			case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
				break;
			case Yodo1U3dConstants.AdEvent.AdEventShowFail:
				break;
			case Yodo1U3dConstants.AdEvent.AdEventClose:
				break;
			case Yodo1U3dConstants.AdEvent.AdEventFinish:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// banner
	/// </summary>
	/// <param name="adEvent">Ad event.</param>
	private void BannerdDelegate(Yodo1U3dConstants.AdEvent adEvent) {
		switch(adEvent) {
		    case Yodo1U3dConstants.AdEvent.AdEventClick:
		   		break;
		    case Yodo1U3dConstants.AdEvent.AdEventClose:
		    	break;
		}
	}

	//绘制测试工具界面
	void OnGUI()
	{
        // Each button is 60% of the screen width and centred. On a 1000 px screen it is 600 px
        // wide and starts at x = 200.
        float buttonWidth = Screen.width * 0.6f;
		float buttonHeight = 100f;
		float centerWidth = Screen.width * 0.5f - buttonWidth / 2;

        float offset = 15;

        // This changes the shared skin's button style, so other GUI buttons drawn with this skin
        // also use size 35.
        GUI.skin.button.fontSize = 35;

		if (GUI.Button(new Rect(centerWidth, offset, buttonWidth, buttonHeight), "播放插屏广告")) {
			Yodo1U3dAdvert.ShowInterstitialAd();
		}

		// Button n sits at y = offset * n + buttonHeight * (n - 1), which leaves a 15 px gap above
		// each button. This second button is at 15 * 2 + 100 = 130.
		if (GUI.Button(new Rect(centerWidth, offset * 2 + buttonHeight, buttonWidth, buttonHeight), "播放视频广告")) {
			Yodo1U3dAdvert.ShowRewardVideo();
		}

		if (GUI.Button(new Rect(centerWidth, offset * 3 + buttonHeight * 2, buttonWidth, buttonHeight), "播放Banner")) {
			Yodo1U3dAdvert.ShowBanner();
		}
		if (GUI.Button(new Rect(centerWidth, offset * 4 + buttonHeight * 3, buttonWidth, buttonHeight), "隐藏Banner")) {
			Yodo1U3dAdvert.HideBanner();
		}

		if (GUI.Button(new Rect(centerWidth,offset * 5 + buttonHeight * 4, buttonWidth, buttonHeight), "是否有视频广告")) {
			bool isVideoReady = Yodo1U3dAdvert.VideoIsReady();
		}
	}
}

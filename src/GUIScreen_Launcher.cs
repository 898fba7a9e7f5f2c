/*
 * Runs the startup splash and loading sequence. OnOpening puts fresh copies of two splash textures
 * on the logo materials, calls the optional audio-pause hook and starts the Process coroutine.
 * Process shows and animates the launcher scene, schedules the logos to hide, then initialises the
 * online, data, rank, item and mission managers. When the scene reports done, it switches to the
 * title-load screen, sets LauncherDone and turns on main-camera drawing and audio.
 */
using UnityEngine;
using System.Collections;

public class GUIScreen_Launcher : GUIScreen
{
	public GUITransition[] transitions;

	public GUITransition PublishRightVersionNumberTransition;

	public LauncherScene scene;

	public GameObject logo;

	public GameObject logoYodo1;

	public float logoDisableTime = 1.8f;

	public float onlineLoginMaxDelay;

    public const int DefaultFramesPerSecond = 60;
    
    public const float DefaultFixedTimeStep = 0.0333333351f;


	public static bool LauncherDone = false;

	public override bool ShouldLookAtUICamera
	{
		get{
			return true;
		}
	}


	/// <summary>
	/// Called by Process after logoDisableTime seconds. It hides the first logo and hides the
	/// second 0.3 s later, so with the default 1.8 the second logo goes about 2.1 s after the
	/// Invoke.
	/// </summary>
	void DisableLogo() 
	{
		logo.SetActive(false);
		Invoke("DisableLogoYodo1", 0.3f);
	}
	void DisableLogoYodo1()
	{
		logoYodo1.SetActive(false);
		// Drops both materials' references to the copies made in OnOpening, so
		// Resources.UnloadUnusedAssets can reclaim them.
		logoYodo1.GetComponent<MeshRenderer>().materials[0].mainTexture = null;
		logo.GetComponent<MeshRenderer>().materials[0].mainTexture = null;
		Resources.UnloadUnusedAssets();
	}

	public override void OnOpening()
	{
		base.OnOpening();

		logoYodo1.GetComponent<MeshRenderer>().materials[0].mainTexture = Instantiate(Resources.Load<Texture>("Common/Textures/gui_splash_yodo1")) as Texture;

		logo.GetComponent<MeshRenderer>().materials[0].mainTexture = Instantiate(Resources.Load<Texture>("Common/Textures/gui_logo_mitatra")) as Texture;

		// Both audio hooks are optional; this one pairs with ResetYanhuaAudio in OnClosed.
		if (PauseYanhuaAudio != null) {
			PauseYanhuaAudio ();
		}
		StartCoroutine (Process ());

		if (Yodo1SDKManager.isSupportWechat() && !Yodo1SDKManager.instance.isQQorWechatLogin())
		{
			Yodo1SDKManager.QQAndWechatLogin("3");
		}

	}

	public override void OnClosing()
	{
		base.OnClosing();
	}

	public override void OnClosed()
	{
		base.OnClosed();
		if (ResetYanhuaAudio != null) {
			ResetYanhuaAudio ();
		}
	}

	public System.Action PauseYanhuaAudio;
	public System.Action ResetYanhuaAudio;

	IEnumerator Process()
	{
		yield return new WaitForFrames(1);

		scene.gameObject.SetActive(true);
		scene.StartAnimating();

		Invoke("DisableLogo", logoDisableTime);

		OnlineManager.Instance.Init();
		CSVDataMananger.CreateInstance();
		float loginStartTime = Time.realtimeSinceStartup;
		Singleton<RankManager>.Instance.Load();
		ItemManager.Instance.Load(false);
		ItemManager.Instance.RefreshCurrentCosts();
		ItemManager.Instance.LoadProductList();

		Singleton<MissionManager>.Instance.Load();

		// Polled once per frame, so the screen change waits for the scene even if loading finished
		// sooner.
		while(scene.IsDone == false)
		{
			yield return 0;
		}
		GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
		LauncherDone = true;

		MainCamera.Instance.IsDrawingEnabled = true;
		MainCamera.Instance.IsAudioListenerEnabled = true;
	}

    protected override void Awake()
    {
        base.Awake();

        // Resets the time scale and sets a 60 fps target with a fixed step of about 1/30 s.
        Time.timeScale = 1.0f;
        Application.targetFrameRate = DefaultFramesPerSecond;
        Time.fixedDeltaTime = DefaultFixedTimeStep;
    }

	/// <summary>
	/// Calls are removed at compile time unless LOCAL_DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("LOCAL_DEBUG")]
	static void LocalLog(string format, params object[] args)
	{
	}
}

/*
 * Covers a screen change with a captured image of the last frame. FadeOut starts a coroutine that
 * grabs the screen, or shows a GUI overlay in BlurOutIn mode, and optionally swipes the image out.
 * It then calls the queued callbacks and waits for FadeIn. PostRender, called after each camera
 * render, draws the captured image or transition texture according to the mode and the shared
 * cutoff value. Once FadeIn is called and the waits pass, the cutoff ramps to 1 and IsRunning
 * turns false.
 */
using UnityEngine;
using System.Collections;

public class ScreenTransitionManager : Singleton<ScreenTransitionManager>
{
	public enum Mode
	{
		SwipeOutIn,
		SwipeIn,
		BlendIn,
		BlurOutIn
	}

	public Mode mode = Mode.BlendIn;
	
	public Material basicMaterial;
	public Material transitionMaterial;
	
	public int loadFrameWaitCount = 6;
	public float fadeOutDuration = 0.25f;
	public float minWaitDuration = 0.25f;
	public float fadeInDuration = 0.5f;
	
	bool m_isRunning = false;
	
	public bool IsRunning
	{
		get { return m_isRunning; }
	}
	
	bool m_hasCaptured = false;
	bool m_hasFadedOut = false;
	bool m_isReadyToFadeIn = false;
	float m_fadeCutoff = 0.0f;
	Texture2D m_tex2D;
	System.Action m_screenCapturedCallback = null;

	public Texture2D Texture
	{
		get { return m_tex2D; }
	}

	public void FadeOut(System.Action callback, string transitionName = "")
	{
		// A call that arrives after the fade-out has finished runs its callback at once instead of
		// starting a second transition.
		if (m_isRunning && m_hasFadedOut)
		{
			if (callback != null)
			{
				callback();
			}
			
			return;
		}

		if (callback != null)
		{
			// Callbacks are appended to one multicast delegate, so every FadeOut call made before
			// capture gets called.
			m_screenCapturedCallback += callback;
		}
		
		m_hasFadedOut = false;
		m_isReadyToFadeIn = false;
		
		Singleton<ScreenTransitionManager>.Instance.StartCoroutine(RunCoroutine(transitionName));
	}
	
	public void FadeIn()
	{
		m_isReadyToFadeIn = true;
	}
	
	IEnumerator RunCoroutine(string transitionName)
	{
		m_isRunning = true;
		
		m_hasCaptured = false;
		
		// Waiting for the end of the frame lets the current frame finish rendering before the
		// capture.
		yield return new WaitForEndOfFrame();
		
		m_hasCaptured = true;

		if(mode == Mode.BlurOutIn)
		{
			var overlay = GUIPiece.Get<GUIPiece_ScreenOverlay>();
			overlay.iconLoader.TextureName = transitionName;
			overlay.iconBackgroundLoader.TextureName = transitionName + "_bg";
			overlay.Show(string.Empty);

			while (!GUIPiece.Get<GUIPiece_ScreenOverlay>().IsShown)
            {
				yield return null;
			}
		}
		else
		{
			// Renders the sky camera first, then the main camera, into one render texture and
			// copies the result with ReadPixels, which reads from the active render texture. The
			// previous active target and the camera targets are restored afterwards.
			RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
			RenderTexture currentRT = RenderTexture.active;
			RenderTexture.active = renderTexture;
			if(Singleton<SkyDome>.Instance)
			{
				Singleton<SkyDome>.Instance.skyCamera.targetTexture = renderTexture;
				Singleton<SkyDome>.Instance.skyCamera.Render();
			}
			Camera cam = Camera.main;
			cam.targetTexture = renderTexture;
			cam.Render();
			m_tex2D = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
			m_tex2D.ReadPixels(new Rect(0,0, renderTexture.width, renderTexture.height), 0,0);
			m_tex2D.Apply();
			RenderTexture.active = currentRT;
			cam.targetTexture = null;
			if(Singleton<SkyDome>.Instance)
				Singleton<SkyDome>.Instance.skyCamera.targetTexture = null;
			renderTexture.Release();
			Destroy(renderTexture);

			if (mode == Mode.SwipeOutIn)
			{
				var fadeOutStartTime = Time.realtimeSinceStartup;
				while (true)
				{
					// Real time is used so the swipe ignores the time scale. With fadeOutDuration
					// 0.25, after 0.1 s the cutoff is 0.6.
					m_fadeCutoff = Mathf.Max(0.0f, 1.0f - (Time.realtimeSinceStartup - fadeOutStartTime) / fadeOutDuration);
					if (m_fadeCutoff <= 0.0f) break;
					yield return null;
				}

				yield return null;
			}
		}
		
		m_fadeCutoff = 0.0f;
		m_hasFadedOut = true;
		
		if (m_screenCapturedCallback != null)
		{
			m_screenCapturedCallback();
			m_screenCapturedCallback = null;
		}
		
		StartCoroutine(FadeInCoroutine());
	}

    public void PostRender()
    {
        if (m_isRunning && m_hasCaptured)
        {
            switch (mode)
            {
                case Mode.SwipeOutIn:
                {
                    // Before the fade-out ends, the captured frame is drawn with the transition
                    // over it. After that, the transition texture alone covers the screen until
                    // FadeIn, and then it is drawn with the rising cutoff.
                    if (!m_hasFadedOut)
                    {
                        Graphics.Blit(m_tex2D, basicMaterial);
                        transitionMaterial.SetFloat("_Cutoff", m_fadeCutoff);
                        Graphics.Blit(transitionMaterial.mainTexture, transitionMaterial);
                    }
                    else if (!m_isReadyToFadeIn)
                    {
                        Graphics.Blit(transitionMaterial.mainTexture, basicMaterial);
                    }
                    else
                    {
                        transitionMaterial.SetFloat("_Cutoff", m_fadeCutoff);
                        Graphics.Blit(transitionMaterial.mainTexture, transitionMaterial);
                    }

                    break;
                }
                case Mode.SwipeIn:
                {
                    transitionMaterial.SetFloat("_Cutoff", m_fadeCutoff);
                    Graphics.Blit(m_tex2D, transitionMaterial);
                    break;
                }
                case Mode.BlendIn:
                {
                    // Alpha is 1 minus the cutoff, so the captured frame stays opaque until the
                    // fade-in ramp takes the cutoff to 1.
                    transitionMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f - m_fadeCutoff));
                    Graphics.Blit(m_tex2D, transitionMaterial);
                    break;
                }

                // BlurOutIn draws nothing here, because the GUI overlay covers the screen instead.
                default:
                    break;
            }
        }
    }
	
	IEnumerator FadeInCoroutine()
	{
		var waitStartTime = Time.realtimeSinceStartup;
		// Waits until FadeIn has been called and at least minWaitDuration has passed, then waits a
		// fixed number of frames.
		while (!m_isReadyToFadeIn || (Time.realtimeSinceStartup - waitStartTime) < minWaitDuration)
		{
			yield return null;
		}
		
		for (int i = 0; i < loadFrameWaitCount; ++i)
		{
			yield return null;
		}

		if (mode == Mode.BlurOutIn)
        {
			GUIPiece.Get<GUIPiece_ScreenOverlay>().Hide();

			while (GUIPiece.Get<GUIPiece_ScreenOverlay>().IsHiding)
			{
				yield return null;
			}
		}
		else
		{
			var fadeInStartTime = Time.realtimeSinceStartup;
			while (true)
			{
				// With fadeInDuration 0.5, after 0.25 s the cutoff is 0.5; reaching 1 ends the
				// transition.
				m_fadeCutoff = Mathf.Min(1.0f, (Time.realtimeSinceStartup - fadeInStartTime) / fadeInDuration);
				if (m_fadeCutoff >= 1.0f) break;
				yield return null;
			}
		}

		m_isRunning = false;
	}
	
	void OnDisable()
	{
		// Resets the material parameters to a zero cutoff or a white tint when the manager is
		// disabled.
		switch (mode)
		{
			case Mode.SwipeOutIn:
			case Mode.SwipeIn:
			{
				transitionMaterial.SetFloat("_Cutoff", 0.0f);
				break;
			}
			case Mode.BlendIn:
			{
				transitionMaterial.SetColor("_TintColor", Color.white);
				break;
			}
		}
	}
}

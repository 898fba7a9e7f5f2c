using System.Collections;
using UnityEngine;

/// <summary>
/// Waits behind the screen fade until the mission's location exists, then fades in and opens the
/// title (the tutorial on a first run), or starts the mission straight away when it was asked to
/// start by itself.
/// </summary>
public class GUIScreen_TitleLoad : GUIScreen
{
	public int loadFrameWaitCount = 5;

	bool m_hasLoaded;

	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		if (!Mission.Instance)
		{
			return false;
		}
		currentTarget.pos = Mission.Instance.StartPos;
		currentTarget.ApplySettings(Get<GUIScreen_Title>().cameraTargetSettings);
		return true;
	}

	public override void OnOpening()
	{
		base.OnOpening();
		m_hasLoaded = false;
	}

	public override void OnClosing()
	{
		base.OnClosing();
		StopCoroutine("RunLoaded");
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (!IsTransitioning && !m_hasLoaded && Location.Instance && Mission.Instance)
		{
			m_hasLoaded = true;
			StartCoroutine("RunLoaded");
		}
	}

	IEnumerator RunLoaded()
	{
		for (int i = 0; i < loadFrameWaitCount; i++)
		{
			yield return null;
		}

		Singleton<ScreenTransitionManager>.Instance.FadeIn();

		if (Mission.Instance.StartAutomatically)
		{
			Mission.Instance.Begin();
		}
		else if (!Get<GUIScreen_Tutorials>().HasShownIntro)
		{
			// A first run opens the tutorial pages and character setup, which lead into the first
			// mission.
			while (!GUIScreenManager.SetScreen<GUIScreen_Tutorials>())
			{
				yield return null;
			}
		}
		else
		{
			while (!GUIScreenManager.SetScreen<GUIScreen_Title>())
			{
				yield return null;
			}
		}
	}
}

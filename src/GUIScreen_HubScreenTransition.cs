using System.Collections;
using UnityEngine;

/// <summary>
/// Moves from the hub to another screen behind a screen fade that shows the named place (shop,
/// map, profile, photos): the screen is pushed (or replaces the current one) once the fade has
/// covered the view, then the fade lifts.
/// </summary>
public class GUIScreen_HubScreenTransition : GUIScreen
{
	bool m_isRunning;

	public void TransitionTo(GUIScreen screen, string transitionName, bool replaceCurrentScreen = false, bool skipFade = false)
	{
		if (!screen || m_isRunning)
		{
			return;
		}
		m_isRunning = true;
		// This screen is not open while it works, so the screen manager runs the steps.
		GUIScreenManager.Instance.StartCoroutine(RunTransition(screen, transitionName, replaceCurrentScreen, skipFade));
	}

	IEnumerator RunTransition(GUIScreen screen, string transitionName, bool replaceCurrentScreen, bool skipFade)
	{
		if (!skipFade)
		{
			bool hasFadedOut = false;
			Singleton<ScreenTransitionManager>.Instance.FadeOut(() => { hasFadedOut = true; }, transitionName);
			while (!hasFadedOut)
			{
				yield return null;
			}
		}

		while (GUIScreenManager.IsBlocked)
		{
			yield return null;
		}
		GUIPiece.Get<GUIPiece_HubScreenBackground>().ShowBackground(transitionName, false);

		if (GUIScreenManager.IsScreenInStack(screen))
		{
			GUIScreenManager.PopToScreen(screen);
		}
		else if (replaceCurrentScreen && GUIScreenManager.ScreenCount > 0)
		{
			GUIScreenManager.PopAndPushScreen(screen);
		}
		else
		{
			GUIScreenManager.PushScreen(screen);
		}

		if (!skipFade)
		{
			Singleton<ScreenTransitionManager>.Instance.FadeIn();
		}
		m_isRunning = false;
	}
}

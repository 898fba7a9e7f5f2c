/*
 * Shown during a save-game ID conflict: it fades the screen out, then waits for the fade callback,
 * the end of its own transition and delayBeforeResolve seconds before resolving the download's
 * conflict or going back to title load.
 */
using UnityEngine;

public class GUIScreen_SaveGameConflict : GUIScreen
{
	public bool ShouldShow
	{
		get
		{
			OnlineTask_DownloadSaveGame task = OnlineManager.Instance.CurrentTask as OnlineTask_DownloadSaveGame;
			return task != null && task.HasIdConflict;
		}
	}

	public GUITransition loadingTransition;

	bool m_hasFadedOut = false;
	
	public float delayBeforeResolve = 2f;

	void OnFadedOut()
	{
		m_hasFadedOut = true;
	}

	public override void OnOpening()
	{
		base.OnOpening();

		// Reset on each opening so that a reopened screen waits for its own fade-out callback.
		m_hasFadedOut = false;
		ScreenTransitionManager.Instance.FadeOut( OnFadedOut, Mission.Instance.transitionName );
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (m_hasFadedOut && !IsTransitioning && TimeSinceOpen > delayBeforeResolve)
		{
			OnlineTask_DownloadSaveGame task = OnlineManager.Instance.CurrentTask as OnlineTask_DownloadSaveGame;
			if (task != null)
			{
				task.ResolveIdConflict();
			}
			else
			{
				GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
			}
		}
	}
}

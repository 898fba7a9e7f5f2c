using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a transition call over a set of transitions and returns the longest duration.
/// </summary>
public static class GUITransitionUtils
{
	public static float ShowAll(IList<GUITransition> transitions)
	{
		float maxDuration = 0f;
		if (transitions != null)
		{
			foreach (GUITransition transition in transitions)
			{
				if (transition)
				{
					maxDuration = Mathf.Max(maxDuration, transition.Show());
				}
			}
		}
		return maxDuration;
	}

	/// <summary>
	/// Like ShowAll, but only for the transitions marked autoShow.
	/// </summary>
	public static float AutoShowAll(IList<GUITransition> transitions)
	{
		float maxDuration = 0f;
		if (transitions != null)
		{
			foreach (GUITransition transition in transitions)
			{
				if (transition && transition.autoShow)
				{
					maxDuration = Mathf.Max(maxDuration, transition.Show());
				}
			}
		}
		return maxDuration;
	}

	public static float HideAll(IList<GUITransition> transitions)
	{
		float maxDuration = 0f;
		if (transitions != null)
		{
			foreach (GUITransition transition in transitions)
			{
				if (transition)
				{
					maxDuration = Mathf.Max(maxDuration, transition.Hide());
				}
			}
		}
		return maxDuration;
	}

	public static void SnapHideAll(IList<GUITransition> transitions)
	{
		if (transitions != null)
		{
			foreach (GUITransition transition in transitions)
			{
				if (transition)
				{
					transition.SnapHide();
				}
			}
		}
	}
}

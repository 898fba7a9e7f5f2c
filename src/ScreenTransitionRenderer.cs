/*
 * Forwards the camera's post-render step to the transition manager, if one exists.
 */
using UnityEngine;

public class ScreenTransitionRenderer : MonoBehaviour
{
	void OnPostRender()
	{
		if (Singleton<ScreenTransitionManager>.Instance)
		{
			Singleton<ScreenTransitionManager>.Instance.PostRender();
		}
	}
}

// Stand-in for NGUI's UIRoot: the top of the UI, fixing how many UI units the screen is tall.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>
	/// UI units per screen pixel for the UI that go is part of; 1 outside any UI root.
	/// </summary>
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = go != null ? go.GetComponentInParent<UIRoot>() : null;
		if (root == null || Screen.height <= 0)
		{
			return 1f;
		}
		return (float)root.manualHeight / Screen.height;
	}
}

/*
 * Keeps the enabled anchor in Instance; GUIWorldHub follows it and shows only while it is set.
 */
using UnityEngine;

public class GUIWorldHubAnchor : MonoBehaviour
{
	public static GUIWorldHubAnchor Instance;
	
	private void OnEnable()
	{
		Instance = this;
	}
	
	private void OnDisable()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}

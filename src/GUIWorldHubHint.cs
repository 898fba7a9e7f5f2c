/*
 * Each frame shows or hides the transition to match the title screen's hub-hint flag.
 */
using UnityEngine;

public class GUIWorldHubHint : MonoBehaviour
{
	public GUITransition transition;
	
	public void Update ()
	{
		GUIScreen_Title titleScreen = GUIScreen.Get<GUIScreen_Title>();
		transition.SetVisible(titleScreen.ShouldShowHubHint, false);
	}
}

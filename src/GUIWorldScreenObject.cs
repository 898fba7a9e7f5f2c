using UnityEngine;

public class GUIWorldScreenObject : MonoBehaviour
{
	public GUIScreen screen;
	public UIPanel panel;
	
	private void Start()
	{
		// Looks up the live screen by the type of the referenced screen, not the reference itself.
		GUIScreen guiScreen = GUIScreen.Find(screen.GetType());
		guiScreen.Opening += OnScreenOpening;
		guiScreen.Closing += OnScreenClosing;
		
		// The collider is taken as present; input is accepted only while the screen is open.
		GetComponent<Collider>().enabled = guiScreen.IsOpen;
		
		if (panel)
		{
			panel.alpha = guiScreen.IsOpen ? 1f : 0f;
		}
	}
	
	private void OnScreenOpening(GUIScreen screen)
	{
		GetComponent<Collider>().enabled = true;
		
		if (panel)
		{
			// Kills the opposite fade so rapid open and close do not overlap.
			Go.killAllTweensWithTarget(panel);
			Go.to(panel, 0.5f, new GoTweenConfig()
				.floatProp("alpha", 1f)
				.setEaseType(GoEaseType.QuadOut)
			);
		}
	}
	
	private void OnScreenClosing(GUIScreen screen)
	{
		GetComponent<Collider>().enabled = false;
		
		if (panel)
		{
			Go.killAllTweensWithTarget(panel);
			Go.to(panel, 0.5f, new GoTweenConfig()
				.floatProp("alpha", 0f)
				.setEaseType(GoEaseType.QuadOut)
			);
		}
	}
}

/*
 * Mirrors a GUIScreen's open state on a world object: its collider is enabled only while the
 * screen is open, and its optional panel fades to alpha 1 or 0 over 0.5 s. Start finds the live
 * screen by the referenced screen's type, applies the current state at once and subscribes to it;
 * OnDestroy unsubscribes.
 */
using UnityEngine;

public class GUIWorldScreenObject : MonoBehaviour
{
	public GUIScreen screen;
	public UIPanel panel;
	
	private GUIScreen m_guiScreen;
	
	private void Start()
	{
		m_guiScreen = GUIScreen.Find(screen.GetType());
		m_guiScreen.Opening += OnScreenOpening;
		m_guiScreen.Closing += OnScreenClosing;
		
		GetComponent<Collider>().enabled = m_guiScreen.IsOpen;
		
		if (panel)
		{
			panel.alpha = m_guiScreen.IsOpen ? 1f : 0f;
		}
	}
	
	private void OnDestroy()
	{
		if (m_guiScreen != null)
		{
			m_guiScreen.Opening -= OnScreenOpening;
			m_guiScreen.Closing -= OnScreenClosing;
		}
	}
	
	private void OnScreenOpening(GUIScreen screen)
	{
		GetComponent<Collider>().enabled = true;
		
		if (panel)
		{
			// Killing running tweens first lets a reopen during a fade-out continue from the
			// current alpha.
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

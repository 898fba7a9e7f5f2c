/*
 * Toggles a badge's pivot: switching it off while shown plays a shrink tween, and every other
 * change cancels any running tween and applies at once.
 */
using UnityEngine;

public class GUINewSticker : MonoBehaviour
{
	public Transform pivot;
	private bool m_isShowing;
	private AbstractGoTween m_tween;
	
	public bool IsShowing
	{
		get
		{
			return m_isShowing;
		}
		set
		{
			if (m_isShowing && !value) Hide();
			else {
				if (m_tween != null) {
					// Resetting the scale undoes a half-finished shrink, so a badge shown again
					// appears at full size.
					Go.removeTween(m_tween);
					pivot.localScale = Vector3.one;
				}
				pivot.gameObject.SetActive(value);
				m_isShowing = value;
			}
		}
	}
	
	public void Hide()
	{
		if (m_isShowing) {
			// The flag is cleared before the 0.35 s tween, so IsShowing already reads false while
			// the badge shrinks.
			m_isShowing = false;
			m_tween = Go.to(pivot, 0.35f, new GoTweenConfig()
							.scale(0.0f, false)
							.setEaseType(GoEaseType.BackIn)
							.onComplete(t => { 
								pivot.gameObject.SetActive(false);
								m_tween = null;
							})
							);
		}
	}
	
}

/*
 * A debug piece whose EnableTouch setting shows the piece and turns its touch-interaction object
 * on or off.
 */
using UnityEngine;

public class GUIPiece_DebugCamera : GUIPiece {
	public GUITouchInteraction touchInteraction;
	
	public float blendDuration = 1.5f;
	
	private bool m_enableTouch;
	private bool m_enableTouchPressReleased;
	
	private bool m_enableOverridePressReleased;
	private float m_mainCameraOverrideTimer;
	public float overrideInitialZoom = -20.0f;
	
	public bool EnableTouch {
		get { return m_enableTouch; }
		// Show is called first and returns at once if the piece is already showing, so setting
		// false still leaves the piece shown.
		set {
			Show();
			m_enableTouch = value;
			touchInteraction.gameObject.SetActive(value);
		}
	}
	
	public void Reset() {
	}
	
	protected override void OnEnable() {
		base.OnEnable();
	}
	
	private void Update() {
	}
}

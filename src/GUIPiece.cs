/*
 * Shows and hides a piece of UI with timed transitions, and keeps a static registry of every piece
 * so other code can find one by type or name. Show starts the piece's auto-show transitions and
 * records when they end. Hide starts the hide transitions, and Update deactivates the object once
 * the hide time passes; SnapHide does all of this in one call. Each Show takes a number from a
 * shared counter, which BackShowing uses to offer the back key to the newest piece first.
 * Subclasses react through the OnShowing, OnHiding, OnHidden and OnUpdate hooks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GUIPiece : MonoBehaviour {
	private enum State {
		Hidden,
		Showing,
		Hiding
	}
	
	public float minShowDuration;
	public float minHideDuration;
	
	public Action Showing;
	public Action Hiding;
	
	private GUITransition[] m_localTransitions;
	
	private State m_pieceState;
	private float m_showStartTime;
	private float m_showEndTime;
	private float m_hideEndTime;
	private int m_showOrder;
	/// <summary>
	/// Shared across all pieces and incremented by each Show, so a higher m_showOrder means the
	/// piece was shown more recently.
	/// </summary>
	private static int s_showCount;
	
	private static List<GUIPiece> s_pieces = new List<GUIPiece>();
	public static T Get<T>() where T : GUIPiece {
		return ListUtils.FindByType<GUIPiece>(s_pieces, typeof(T)) as T;
	}
	
	public static GUIPiece Find(string pieceName) {
		return ListUtils.FindByName(s_pieces, pieceName);
	}

    protected string m_from;
    public virtual bool OnBack()
    {
        return false;
    }

    /// <summary>
    /// The back key goes to the showing pieces that are not the screen's own, the most recently
    /// shown first; true once one takes it.
    /// </summary>
    public static bool BackShowing(GUIPiece[] screenPieces) {
		List<GUIPiece> showing = s_pieces.FindAll(p => p.IsShowing && (screenPieces == null || Array.IndexOf(screenPieces, p) < 0));
		// Sorts in descending order, so the piece with the largest show number (the latest shown)
		// is asked first; Exists stops at the first OnBack that returns true.
		showing.Sort((a, b) => b.m_showOrder - a.m_showOrder);
		return showing.Exists(p => p.OnBack());
	}

    public static void SnapHideAll() {
		s_pieces.ForEach(p => p.SnapHide());
	}
	
	public bool IsShowing { get { return m_pieceState == State.Showing; } }
	/// <summary>
	/// True only after the show transitions have had their time, not as soon as Show is called.
	/// </summary>
	public bool IsShown { get { return m_pieceState == State.Showing && Time.realtimeSinceStartup >= m_showEndTime; } }
	public bool IsHiding { get { return m_pieceState == State.Hiding; } }
	
	public float TimeSinceShow { get { return Time.realtimeSinceStartup - m_showStartTime; } }
	
	public float Show(string from="") {
		// Returns 0 so a repeat call neither restarts the transitions nor takes a new show order.
		if (IsShowing) {
			return 0.0f;
		}
        
        m_from = from;
		m_showOrder = ++s_showCount;
		m_pieceState = State.Showing;
		gameObject.SetActive(true);
		
		// The returned time is the longest auto-show transition but never less than
		// minShowDuration; for example, a minimum of 0.2 with transitions of 0.5 and 0.3 gives
		// 0.5.
		float maxDuration = minShowDuration;
		foreach (GUITransition transition in m_localTransitions) {
			if (transition.autoShow) {
				float duration = transition.Show();
				maxDuration = Mathf.Max(duration, maxDuration);
			}
		}
		
		// Times use real time, so Time.timeScale does not affect them.
		m_showStartTime = Time.realtimeSinceStartup;
		m_showEndTime = m_showStartTime + maxDuration;
		
		OnShowing();
		if (Showing != null) {
			Showing();
		}
		
		if (MainCamera.Instance) {
			GUIMirrorFlip mirrorFlip = GetComponentInChildren<GUIMirrorFlip>();
			if (mirrorFlip) {
				mirrorFlip.UpdateFlip(MainCamera.Instance.FlipHorizontal);
			}
		}
		
		return maxDuration;
	}
	
	public float Hide() {
		if (!IsShowing) {
			return 0.0f;
		}
		
		m_pieceState = State.Hiding;
		
		// Hide does nothing from Hidden or Hiding; the object stays active until Update sees
		// m_hideEndTime pass.
		float hideDuration = GUITransitionUtils.HideAll(m_localTransitions);
		if (hideDuration < minHideDuration) {
			hideDuration = minHideDuration;
		}
		
		m_hideEndTime = Time.realtimeSinceStartup + hideDuration;	
		
		if (Hiding != null) {
			Hiding();
		}
		OnHiding();
		
		return hideDuration;
	}
	
	public void SnapHide() {
		if (!IsShowing) {
			return;
		}
		
		m_pieceState = State.Hiding;
		
		GUITransitionUtils.SnapHideAll(m_localTransitions);
		
		OnHiding();
		
		// Unlike Hide, this deactivates the object at once and reaches Hidden in the same call, so
		// OnHiding and OnHidden both run here.
		gameObject.SetActive(false);
		m_pieceState = State.Hidden;
		
		OnHidden();
	}
	
	protected virtual void OnShowing() {
	}
	
	protected virtual void OnHiding() {
	}
	
	protected virtual void OnHidden() {
	}
	
	protected virtual void Awake() {
		s_pieces.Add(this);
		// Collects inactive children too, and activates all of them; the piece itself is turned
		// off in Start if it has not been shown yet.
		m_localTransitions = GetComponentsInChildren<GUITransition>(true);
		ListUtils.ForEach(m_localTransitions, t => t.gameObject.SetActive(true));
	}
	
	protected virtual void Start() {
		// A piece shown between Awake and Start is left active.
		if (m_pieceState == State.Hidden) {
			gameObject.SetActive(false);
		}
	}
	
	protected virtual void OnEnable() {
	}
	
	protected virtual void OnDisable() {
	}
	
	private void Update() {
		switch (m_pieceState) {
		case State.Hidden:
			break;
		case State.Showing:
			OnUpdate();
			break;
		case State.Hiding:
			if (Time.realtimeSinceStartup >= m_hideEndTime) {
				gameObject.SetActive(false);
				m_pieceState = State.Hidden;
				OnHidden();
			}
			break;
		}
	}
	
	protected virtual void OnUpdate() {
	}
}

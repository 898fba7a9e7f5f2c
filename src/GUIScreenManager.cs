using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only one manager is expected; Awake stores it in Instance and every static member reads through
/// it, so statics throw before Awake has run.
/// </summary>
public class GUIScreenManager : MonoBehaviour, IGUINavigatable
{
	public static GUIScreenManager Instance;

	public UIRoot uiRoot;
	public UICamera uiCamera;
	public GUIScreen initialScreen;

	public float touchDragThreshold = 0.3f;
	public float touchClickThreshold = 0.3f;

	[Header("Gestures")]
	public float gestureSpeed = 4;
	public float gestureDistance = 0.3f;

	List<GUIScreen> m_screenStack = new List<GUIScreen>();

	GUIScreen m_transitionToScreen;
	GUIScreen m_transitionFromScreen;
	bool m_isTransitioning;
	int m_pressCount;
	float m_gestureStartTime;
	Vector2 m_gestureDelta;
	bool m_gestureDetected;

	static bool s_allowGamepadInput;

	// Properties:

	public static int FallThroughPressCount { get { return Instance.m_pressCount; } }

	public static bool AllowGamepadInput { get { return s_allowGamepadInput; } set { s_allowGamepadInput = value; } }

	// Is the screen manager initialised?
	public static bool IsInitialised { get { return Instance && Instance.m_screenStack.Count > 0; } }

	// Is the screen manager blocked from taking input?
	public static bool IsBlocked { get { return Instance.m_isTransitioning || AdManager.IsShowingAd; } }

	public static int ScreenCount { get { return Instance.m_screenStack.Count; } }

	public static GUIScreen CurrentScreen { get { return Instance.m_screenStack.Count == 0 ? null : Instance.m_screenStack[Instance.m_screenStack.Count - 1]; } }

	// Static functions:

	// Get a screen in the screen stack by index, counting from the top.
	public static GUIScreen GetScreen(int index)
	{
		return Instance.m_screenStack[Instance.m_screenStack.Count - 1 - index];
	}

	// Check if a screen in the stack.
	// Returns true if the screen is in the stack.
	public static bool IsScreenInStack(GUIScreen screen) { return Instance.m_screenStack.Contains(screen); }

	// The screen at the top of the stack is popped.
	public static bool PopScreen()
	{
		return Instance.DoPopScreen();
	}

	// Repeatedly pop the top screen until the given screen is at the top of the screen stack.
	// If popToScreen is null, the entire stack is popped for an empty screen to be displayed.
	// If popToScreen is not found in the stack, no screens are popped.
	public static bool PopToScreen(GUIScreen popToScreen)
	{
		return Instance.DoPopToScreen(popToScreen);
	}

	// The given screen is pushed onto the screen stack.
	// If the given screen is already at the top of the stack, nothing happens.
	public static bool PushScreen(GUIScreen pushScreen)
	{
		return Instance.DoPushScreen(pushScreen);
	}

	// The top screen of the stack is replaced by the given screen.
	// If the given screen is already in the stack, nothing happens.
	public static bool PopAndPushScreen(GUIScreen pushScreen)
	{
		return Instance.DoPopAndPushScreen(pushScreen);
	}

	// The entire stack above the given screen is replaced with the given screen.
	// If the given screen is already in the stack, nothing happens.
	public static bool PopToAndPushScreen(GUIScreen popToScreen, GUIScreen pushScreen)
	{
		return Instance.DoPopToAndPushScreen(popToScreen, pushScreen);
	}

	// The entire stack is replaced with the given screen.
	// If the given screen is already at the top of the stack, only the screens beneath it are removed.
	public static bool PopAllAndPushScreen(GUIScreen pushScreen)
	{
		return Instance.DoPopAllAndPushScreen(pushScreen);
	}

	// The stack is cleared and given screens used to rebuild a screen stack.
	// screens[0] is the top screen, screens[1] is 2nd from the top etc.
	public static bool SetScreen<T>() where T : GUIScreen
	{
		return Instance.DoSetScreens(GUIScreen.Get<T>());
	}

	public static bool SetScreens(params GUIScreen[] screens)
	{
		return Instance.DoSetScreens(screens);
	}

	public static bool PushScreen<T>() where T : GUIScreen
	{
		return Instance.DoPushScreen(GUIScreen.Get<T>());
	}

	// Private functions:

	void Transition(GUIScreen from)
	{
		m_transitionFromScreen = from;
		m_transitionToScreen = CurrentScreen;

		StartCoroutine(DoTransition());
	}

	readonly List<Bundle> m_bundlesToUnload = new List<Bundle>();
	readonly List<Bundle> m_bundlesToLoad = new List<Bundle>();

	IEnumerator DoTransition()
	{
		// Set before any yield so IsBlocked rejects stack changes for the whole coroutine; cleared
		// only at the end.
		m_isTransitioning = true;

		m_bundlesToUnload.Clear();
		m_bundlesToLoad.Clear();

		if (m_transitionFromScreen)
			m_bundlesToUnload.AddRange(m_transitionFromScreen.bundles);

		if (m_transitionToScreen)
		{
			m_bundlesToLoad.AddRange(m_transitionToScreen.bundles);

			// Bundles shared by both screens are dropped from both lists, so a bundle used by both
			// screens is neither referenced again nor released. Example: from {A,B} to {B,C} loads
			// C and unloads A.
			ListUtils.RemoveAllNoAlloc(m_bundlesToLoad, b => m_bundlesToUnload.Contains(b));
			ListUtils.RemoveAllNoAlloc(m_bundlesToUnload, b => ListUtils.Contains(m_transitionToScreen.bundles, b));
		}

		// The new reference is added before the old one is removed so assets shared through other
		// paths are not released and reloaded in between.
		if (m_bundlesToLoad.Count > 0)
			BundleManager.Instance.AddReference(m_bundlesToLoad, this.name);

		float transitionDuration = 0;

		if (m_transitionFromScreen)
		{
			transitionDuration = StartTransitionFrom();

			// If we need to unload assets, wait for current screen to hide before removing the reference
			if (m_bundlesToUnload.Count > 0)
			{
				while (transitionDuration > 0)
				{
					transitionDuration -= Time.unscaledDeltaTime;
					yield return null;
				}

				transitionDuration = 0;
					
				BundleManager.Instance.RemoveReference(m_bundlesToUnload, this.name);

				// One frame passes after the release before OnClosed is called.
				yield return null;

				m_transitionFromScreen.OnClosed();
			}
		}

		if (m_transitionToScreen)
		{
			// After ForceLink one frame passes before the new screen starts showing.
			if (m_bundlesToLoad.Count > 0)
			{
				BundleManager.Instance.ForceLink(m_bundlesToLoad);

				yield return null;
			}

			// When the old screen's wait was already spent on unloading, the duration is 0 here;
			// otherwise both transitions run together and the longer one sets the wait.
			transitionDuration = Mathf.Max(transitionDuration, StartTransitionTo());

			while (transitionDuration > 0)
			{
				transitionDuration -= Time.unscaledDeltaTime;
				yield return null;
			}

			// Close the previous screen now it is hidden
			if (m_transitionFromScreen && m_bundlesToUnload.Count == 0)
				m_transitionFromScreen.OnClosed();

			m_transitionToScreen.OnOpened();
			
			AnalyticsManager.SendEvent("screen_opened", "screen", m_transitionToScreen.name, "prev_screen", m_transitionFromScreen ? m_transitionFromScreen.name : "none");
		}

		m_transitionFromScreen = null;
		m_transitionToScreen = null;

		m_isTransitioning = false;
	}

	float StartTransitionFrom()
	{
		// minTransitionDuration is a floor, so the wait is never shorter than it even if no piece
		// animates.
		float maxTransitionDuration = m_transitionFromScreen.minTransitionDuration;

		// Inform the screen that it's transitioning
		m_transitionFromScreen.OnClosing();

		// Call transition on the screen and all it's pieces
		maxTransitionDuration = Mathf.Max(maxTransitionDuration, GUITransitionUtils.HideAll(m_transitionFromScreen.LocalTransitions));
				
		// Only hide pieces that aren't in the new screen
		var pieces = m_transitionToScreen == null ? m_transitionFromScreen.pieces : ListUtils.Except(m_transitionFromScreen.pieces, m_transitionToScreen.pieces);

		HidePieces(pieces, ref maxTransitionDuration);

		return maxTransitionDuration;
	}

	float StartTransitionTo()
	{
		float maxTransitionDuration = m_transitionToScreen.minTransitionDuration;
		
		// Inform the screen that it's transitioning
		m_transitionToScreen.OnOpening();
		
		// Call transition on the screen and all it's pieces
		maxTransitionDuration = Mathf.Max(maxTransitionDuration, GUITransitionUtils.AutoShowAll(m_transitionToScreen.LocalTransitions));

		// Only show pieces that aren't part of the transition from screen
		var pieces = m_transitionFromScreen == null ? m_transitionToScreen.pieces : ListUtils.Except(m_transitionToScreen.pieces, m_transitionFromScreen.pieces);

		ShowPieces(pieces, ref maxTransitionDuration);
			
		return maxTransitionDuration;
	}

	void ShowPieces(IList<GUIPiece> pieces, ref float maxTransitionDuration)
	{
		foreach (var pieceTemplate in pieces)
		{
			// Pieces are looked up by name, so the list may hold templates; a piece with no live
			// instance is skipped and adds nothing to the duration.
			GUIPiece piece = GUIPiece.Find(pieceTemplate.name);

			if (piece)
			{
				float transitionDuration = piece.Show();

				maxTransitionDuration = Mathf.Max(transitionDuration, maxTransitionDuration);
			}
		}
	}

	void HidePieces(IList<GUIPiece> pieces, ref float maxTransitionDuration)
	{
		foreach (var pieceTemplate in pieces)
		{
			GUIPiece piece = GUIPiece.Find(pieceTemplate.name);

			if (piece)
			{
				float transitionDuration = piece.Hide();

				maxTransitionDuration = Mathf.Max(transitionDuration, maxTransitionDuration);
			}
		}
	}
	
	bool DoPopScreen()
	{
		if (IsBlocked)
			return false;
		
		// An empty stack counts as success with no transition.
		if (m_screenStack.Count == 0)
			return true;

		GUIScreen fromScreen = CurrentScreen;

		m_screenStack.RemoveAt(m_screenStack.Count - 1);

		Transition(fromScreen);

		return true;
	}

	bool DoPopToScreen(GUIScreen popToScreen)
	{
		popToScreen = GetScreenInstance(popToScreen);

		// Compared before the IsBlocked check, so asking for the current top succeeds even during
		// a transition; a null target on an empty stack also returns true here.
		if (CurrentScreen == popToScreen)
			return true;

		if (IsBlocked)
			return false;

		if (popToScreen != null)
		{
			// Check we're not at the bottom of the stack
			if (m_screenStack.Count == 0)
				return false;

			// Check the screen is in the screen stack first
			if (popToScreen != null && !m_screenStack.Contains(popToScreen))
				return false;
		}

		GUIScreen prevScreen = CurrentScreen;

		// Remove current screen
		m_screenStack.RemoveAt(m_screenStack.Count - 1);

		// With a null target this empties the stack. The containment check above guarantees the
		// loop stops before the list is empty for a non-null target.
		while (CurrentScreen != popToScreen)
			m_screenStack.RemoveAt(m_screenStack.Count - 1);

		Transition(prevScreen);

		return true;
	}

	bool DoPushScreen(GUIScreen pushScreen)
	{
		if (!pushScreen)
			return false;

		pushScreen = GetScreenInstance(pushScreen);

		if (pushScreen == CurrentScreen)
			return true;

		if (IsBlocked)
			return false;

		GUIScreen prevScreen = CurrentScreen;

		m_screenStack.Add(pushScreen);

		Transition(prevScreen);

		return true;
	}

	bool DoPopAndPushScreen(GUIScreen pushScreen)
	{
		if (IsBlocked)
			return false;

		pushScreen = GetScreenInstance(pushScreen);

		// Refuses any screen already anywhere in the stack, including the current top, so one
		// instance never appears twice.
		if (m_screenStack.Contains(pushScreen))
			return false;

		// Replace current screen with pushScreen
		GUIScreen prevScreen = CurrentScreen;

		if (m_screenStack.Count > 0)
			m_screenStack.RemoveAt(m_screenStack.Count - 1);
		m_screenStack.Add(pushScreen);
			
		Transition(prevScreen);

		return true;
	}

	bool DoPopToAndPushScreen(GUIScreen popToScreen, GUIScreen pushScreen)
	{
		if (IsBlocked)
			return false;

		popToScreen = GetScreenInstance(popToScreen);
		pushScreen = GetScreenInstance(pushScreen);

		if (m_screenStack.Count == 0 || !m_screenStack.Contains(popToScreen))
			return false;

		if (m_screenStack.Contains(pushScreen))
			return false;

		GUIScreen prevScreen = CurrentScreen;

		// Pop until the popToScreen is at the top
		while (m_screenStack[m_screenStack.Count - 1] != popToScreen)
			m_screenStack.RemoveAt(m_screenStack.Count - 1);

		// Add the pushScreen
		m_screenStack.Add(pushScreen);

		Transition(prevScreen);

		return true;
	}

	bool DoPopAllAndPushScreen(GUIScreen pushScreen)
	{
		pushScreen = GetScreenInstance(pushScreen);

		// The top is kept without a transition, and the screens below are removed even while a
		// transition runs.
		if (CurrentScreen == pushScreen)
		{
			while (m_screenStack.Count > 1)
				m_screenStack.RemoveAt(0);

			return true;
		}

		if (IsBlocked)
			return false;

		GUIScreen prevScreen = CurrentScreen;

		m_screenStack.Clear();

		m_screenStack.Add(pushScreen);

		Transition(prevScreen);

		return true;
	}

	bool DoSetScreens(params GUIScreen[] screens)
	{
		if (screens.Length == 0)
			return false;

		if (IsBlocked)
			return false;

		GUIScreen prevScreen = CurrentScreen;

		// Remove everything underneath the current top of the stack
		while (m_screenStack.Count > 1)
			m_screenStack.RemoveAt(0);

		for (int i = 1; i < screens.Length; i++)
			m_screenStack.Insert(0, GetScreenInstance(screens[i]));

		// Matched by name, not reference, so a template and its live instance count as the same
		// screen; then only the lower stack changes and nothing animates.
		if (prevScreen != null && prevScreen.name == screens[0].name)
			return true;

		if (prevScreen != null)
			m_screenStack.RemoveAt(m_screenStack.Count - 1);
		m_screenStack.Add(GetScreenInstance(screens[0]));

		Transition(prevScreen);

		return true;
	}

	GUIScreen GetScreenInstance(GUIScreen screen)
	{
		if (!screen)
			return null;

		// Return an instance of the screen, or instantiate one if it doesn't exist
		var instance = GUIScreen.Find(screen.name);

		if (!instance)
		{
			instance = Instantiate(screen) as GUIScreen;
			instance.name = screen.name;
			instance.transform.parent = Instance.transform;
		}

		return instance;
	}

	public void OnBack()
	{
		if (IsBlocked)
			return;

		if (CurrentScreen != null)
			CurrentScreen.OnBack();
	}

    public void gotoTile()
    {
        StartCoroutine(back());
    }

    IEnumerator back()
    {        
        if (CurrentScreen.IsTransitioning == false)
        {
            CurrentScreen.OnBack();
        }

        yield return new WaitForSeconds(1.5f);

        SetScreen<GUIScreen_Launcher>();
    }

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			// Each press restarts gesture tracking; m_pressCount counts presses not yet released
			// and is read through FallThroughPressCount.
			m_gestureStartTime = Time.time;
			m_gestureDelta = Vector2.zero;
			m_gestureDetected = false;
			m_pressCount++;

			// Advance the tutorial on press
			if (Yodo1TutorialManager.Step == Yodo1TutorialManager.Yodo1TutorialStep.Yodo1TutorialStep_EAGLE_ING)
            {
				Yodo1TutorialManager.Instance.NextStep();
				Yodo1TutorialManager.Instance.RelaseAndHideTutorialMessage();
            }
		}
		else
		{
			m_pressCount--;
		}

		if (ScreenCount > 0)
			CurrentScreen.OnPress(isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (!m_gestureDetected)
		{
			m_gestureDelta += delta;

			float timeElapsed = Time.time - m_gestureStartTime;

			// timeElapsed is usually above 0; at 0 the speed division gives infinity or NaN, which
			// this guard avoids except in the listed tutorial step.
			if (timeElapsed > 0 || Yodo1TutorialManager.Step == Yodo1TutorialManager.Yodo1TutorialStep.Yodo1TutorialStep_Up_Down_Left_Right)
			{
				// Check gesture speed
				Vector3 gestureDeltaWorldSpace = m_gestureDelta / GUIUtils.ScreenDPI;
				float gestureDistance = gestureDeltaWorldSpace.magnitude;
				float gestureSpeed = gestureDistance / timeElapsed;

				// A drag slower than gestureSpeed restarts the measurement, so only one fast
				// continuous stroke counts. Horizontal is tested first and wins on a diagonal
				// swipe.
				if (gestureSpeed < this.gestureSpeed)
				{
					m_gestureDelta = Vector2.zero;
					m_gestureStartTime = Time.time;
				}
				else if (gestureDeltaWorldSpace.x > this.gestureDistance)
				{
					RegisterGesture(GUIGestureType.SwipeRight);
				}
				else if (gestureDeltaWorldSpace.x < -this.gestureDistance)
				{
					RegisterGesture(GUIGestureType.SwipeLeft);
				}
				else if (gestureDeltaWorldSpace.y > this.gestureDistance)
				{
					RegisterGesture(GUIGestureType.SwipeUp);
				}
				else if (gestureDeltaWorldSpace.y < -this.gestureDistance)
				{
					RegisterGesture(GUIGestureType.SwipeDown);
				}
			}
		}
	}

	public Transform GetTransform()
	{
		return transform;
	}

	public bool Navigate(GUINavigationDir navigationDir, bool isRepeat)
	{
		// Held directions are ignored, so one stick push makes exactly one swipe.
		if (isRepeat)
			return false;

		switch (navigationDir)
		{
			case GUINavigationDir.Left:
				RegisterGesture(GUIGestureType.SwipeLeft);
				return true;
			case GUINavigationDir.Right:
				RegisterGesture(GUIGestureType.SwipeRight);
				return true;
			case GUINavigationDir.Up:
				RegisterGesture(GUIGestureType.SwipeUp);
				return true;
			case GUINavigationDir.Down:
				RegisterGesture(GUIGestureType.SwipeDown);
				return true;
		}

		return false;
	}

	[System.Diagnostics.Conditional("LOCAL_DEBUG")]
	static void LocalLog(string format, params object[] args) { }

	void OnLocationOriginChanged(Vector3 offset)
	{
		// Loop through any existing screens and update it
		for (int i = 0; i < ScreenCount; ++i)
		{
			GUIScreen screen = GetScreen(i);
			screen.OnLocationOriginChanged(offset);
		}
	}
	
	void RegisterGesture(GUIGestureType gesture)
	{
		// Blocks further swipes from the same drag until the next press resets the flag.
		m_gestureDetected = true;

		var screen = CurrentScreen;

		if (screen)
			screen.OnGesture(gesture);
	}

	void Awake()
	{
		Instance = this;
		// GoKit tweens run independent of time scale, like the unscaledDeltaTime waits above, so
		// transitions keep going when the game is paused.
		Go.defaultUpdateType = GoUpdateType.TimeScaleIndependentUpdate;

		DontDestroyOnLoad(gameObject);

		if (PlatformUtils.IsGamepadEnabledByDefault())
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
		}
		else 
		{
			UICamera.currentScheme = UICamera.ControlScheme.Touch;
		}

		Location.OriginChanged += OnLocationOriginChanged;
	}

	// The back key arrives as Escape: the pieces shown over the screen are asked first, then the screen.
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !IsBlocked && !GUIPiece.BackShowing(CurrentScreen ? CurrentScreen.pieces : null))
			OnBack();
	}

	void Start()
	{
		PushScreen(initialScreen);

		// Taps that hit no widget fall through to this object, which drives OnPress and OnDrag
		// here.
		UICamera.fallThrough = gameObject;

		uiCamera.useController = true;
	}
}

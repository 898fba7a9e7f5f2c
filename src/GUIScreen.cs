using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIScreen : MonoBehaviour {
	public float minTransitionDuration = 0.5f;
	public float sfxDuckTarget = 1f;
	public Bundle[] bundles;
	public GUIPiece[] pieces;
	public Sound[] openSounds;
	public Sound music;
	public bool autoLowpassMusic = false;
	public bool hideCommentatorOnClose = true;
	public Transform commentatorPosition;
	
	public System.Action<GUIScreen> Opening;
	public System.Action<GUIScreen> Opened;
	public System.Action<GUIScreen> Closing;
	
	#region Static global list
	
	static List<GUIScreen> s_screens = new List<GUIScreen>();
	
	/// <summary>
	/// Returns the first screen of the specified type or null if it is not registered.
	/// </summary>	
	public static T Get<T>() where T: GUIScreen {
		return ListUtils.FindByType(s_screens, typeof(T)) as T;
	}
	
	/// <summary>
	/// Returns the first screen of the specified type or null if it is not registered.
	/// </summary>	
	public static GUIScreen Find(Type type) {
		return ListUtils.FindByType(s_screens, type);
	}
	
	/// <summary>
	/// Returns the first screen with the specified name or null if it is not registered.
	/// </summary>
	public static new GUIScreen Find (string screenName) {
		return ListUtils.FindByName(s_screens, screenName);
	}
	
	#endregion

	private GUITransition[] m_localTransitions;
	public GUITransition[] LocalTransitions {
		get { return m_localTransitions; }
	}
	
	protected string AudioDuckGroupName {
		get { return gameObject.name; }
	}

	public virtual Transform CurrentCommentatorPosition {
		get { return commentatorPosition; }
	}

	public virtual bool AllowFlipCommentatorHorizontal {
		get { return false; }
	}
	
	public virtual bool UpdateCameraTarget (float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget) {
		return false;
	}
	
	public virtual bool UseCustomWorldCamera {
		get { return false; }
	}
	
	public virtual bool ShouldLookAtUICamera {
		get { return false; }
	}

	public virtual bool AutoSelectButtons {
		get { return true; }
	}

	public virtual bool UseCameraShake () {
		return true;
	}
	
	public virtual bool GetCameraRotation (ref Quaternion targetRotation) {
		targetRotation = Quaternion.identity;
		return true;
	}
	
	public virtual void OnPress (bool isPressed) {
	}
	
	public virtual void OnOpening () {
		gameObject.SetActive(true);
		SoundManager.Instance.PlayRandomSound (openSounds, SoundGroup.UI);
		if (music) {
			SoundManager.Instance.PlayMusic (music, false);
		}
		if (sfxDuckTarget < 1f) {
			SoundManager.Instance.DuckChannel (DuckGroup.World, AudioDuckGroupName, sfxDuckTarget);
		}
		if (autoLowpassMusic) {
			SoundManager.Instance.SetMusicLowpass (gameObject.name, true);
		}
		m_isOpen = true;
		m_openTime = DateTime.Now;
		m_isTransitioning = true;
		if (Opening != null) {
			Opening(this);
		}
	}
	
	public virtual void OnOpened () { 
		m_isTransitioning = false;
		if (Opened != null) {
			Opened(this);
		}
	}

	public virtual void OnClosing () {
		UICamera.selectedObject = null;
		m_isOpen = false;
		m_isTransitioning = true;
		if (hideCommentatorOnClose) {
			GUIPiece.Get<GUIPiece_Commentator> ().Hide ();
		}
		if (sfxDuckTarget < 1f) {
			SoundManager.Instance.DuckChannel (DuckGroup.World, AudioDuckGroupName, 1f);
		}
		if (autoLowpassMusic) {
			SoundManager.Instance.SetMusicLowpass (gameObject.name, false);
		}
		if (Closing != null) {
			Closing(this);
		}
	}
	
	public virtual void OnClosed () {
		m_isTransitioning = false;
		gameObject.SetActive(false);
	}
	
	public virtual bool OnBack () {
		return false;
	}
	
	public virtual void OnGesture (GUIGestureType gesture) {
		GUIButton.SelectDefault ();
	}

	public virtual void OnStart () {
	}
	
	public virtual void OnUpdate () {
	}

	public virtual void OnClosingUpdate () { 
	}

	public virtual void OnLocationOriginChanged (Vector3 offset) {
	}


	protected virtual void Awake () {
		m_localTransitions = GetComponentsInChildren<GUITransition>(true);
		ListUtils.ForEach (m_localTransitions, delegate(GUITransition t) {
			t.gameObject.SetActive(true);
		});
		s_screens.Add(this);
	}
	
	void OnDestroy () {
		s_screens.Remove(this);
	}
	
	void Start () {
		OnStart();
		if (!m_isOpen) {
			gameObject.SetActive(false);
		}
	}
	
	void Update () {
		if (IsOpen) {
			#if UNITY_EDITOR
			if (UICamera.inputHasFocus) {
				return;
			}
			#endif
			if (UICamera.currentScheme == UICamera.ControlScheme.Controller) {
				if (AutoSelectButtons) {
					if (UICamera.selectedObject == null || !NGUITools.GetActive(UICamera.selectedObject)) {
						GUIButton.SelectDefault ();
					}
				}
				else {
					UICamera.fallThrough = GUIScreenManager.Instance.gameObject;
				}
			}
			else if (UICamera.currentScheme == UICamera.ControlScheme.Touch) {
				UICamera.fallThrough = GUIScreenManager.Instance.gameObject;
			}
			
			OnUpdate();
		}
		else if (IsTransitioning) {
			OnClosingUpdate();
		}
	}
		
	bool m_isOpen = false;
	public bool IsOpen {
		get { return m_isOpen; }
	}
	
	DateTime m_openTime;
	public float TimeSinceOpen {
		get {
			return (float)(DateTime.Now - m_openTime).TotalSeconds;
		}
	}

	bool m_isTransitioning = false;
	public bool IsTransitioning {
		get { return m_isTransitioning; }
	}

	public override string ToString () {
		return name + " (GUIScreen)";
	}
}

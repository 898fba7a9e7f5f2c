/*
 * A floating label that fades in and out, sizes its background to the text, blinks a warning with
 * a sound a set number of times, and clamps its position to the screen. A state machine moves from
 * Init to Showing to Hiding to Hidden, and Update moves Hiding to Hidden after hideDuration.
 * LateUpdate fades the icon once the follower is on screen and applies the screen clamp.
 */
using UnityEngine;

public class GUIWorldSpaceLabel : MonoBehaviour
{
	public float showDuration = 0.15f;
	public float hideDuration = 0.4f;
	
	public float baseWidth = 200f;
	public float minWidth = 400f;
	public float maxWidth = 600f;
	
	public bool constrainToScreen = true;
	public float screenPaddingLeft = 150f;
	public float screenPaddingRight = 150f;
	public float screenPaddingTop = 400f;
	public float screenPaddingBottom = 150f;

	public float warningInterval = 0.5f;
	public int warningCount = 3;
	
	public UISprite costumeIcon;
	public UILabel label;
	public UISprite icon;
	public UIWidget root;
	public UIWidget background;
	public GameObject warningObject;
	public Sound warningSound;
	
	private GUIGameObjectFollower m_follower;

	private float m_warningsShown;
	private float m_timeUntilWarning;

	private bool m_iconIsVisible;

	private SimpleStateMachine<State> m_state = new SimpleStateMachine<State>();
	
	public bool IsShowing
	{
		get
		{
			return m_state.State == State.Showing;
		}
	}
	
	public bool IsHidden
	{
		get
		{
			return m_state.State == State.Hidden;
		}
	}
	
	public GUIGameObjectFollower Follower
	{
		get
		{
			return m_follower;
		}
	}
	
	public string CostumeIconName
	{
		set
		{
			costumeIcon.spriteName = value;
		}
		get
		{
			return costumeIcon.spriteName;
		}
	}

	public string Text
	{
		set
		{
			label.text = value;
			// Width is the printed text width plus baseWidth, clamped to [minWidth, maxWidth].
			// Printed 150 gives 350, raised to 400; printed 350 gives 550.
			background.width = (int)Mathf.Clamp(label.printedSize.x + baseWidth, minWidth, maxWidth);
		}
		get
		{
			return label.text;
		}
	}
	
	public string IconName
	{
		set
		{
			icon.spriteName = value;
		}
		get
		{
			return icon.spriteName;
		}
	}
	
	public int Width
	{
		get
		{
			return background.width;
		}
	}
	
	public void ShowLabel()
	{
		// Restarts the warning countdown but not the count of warnings already shown.
		m_timeUntilWarning = warningInterval;
		m_iconIsVisible = true;

		Go.killAllTweensWithTarget(icon);
		icon.alpha = 1f;

		Go.killAllTweensWithTarget(root);
		root.alpha = 0f;
		Go.to(root, showDuration, new GoTweenConfig()
			.floatProp("alpha", 1f)
			.setEaseType(GoEaseType.Linear)
		);
		m_state.SetState(State.Showing, false);
	}
	
	public void HideLabel()
	{
		Go.killAllTweensWithTarget(root);
		Go.to(root, hideDuration, new GoTweenConfig()
			.floatProp("alpha", 0f)
			.setEaseType(GoEaseType.Linear)
		);
		m_state.SetState(State.Hiding, false);
	}
	
	private void OnEnable()
	{
		m_state.StateEntered += OnStateEntered;

		root.alpha = 0f;
		m_state.SetState(State.Init, false);

		m_warningsShown = 0f;
		m_timeUntilWarning = 0f;
		HideWarning();
	}
	
	private void OnDisable()
	{
		Go.killAllTweensWithTarget(root);
		root.alpha = 0f;
		m_state.SetState(State.Hidden, false);

		m_state.StateEntered -= OnStateEntered;
	}
	
	private void Awake()
	{
		m_follower = GetComponent<GUIGameObjectFollower>();
	}
	
	private void ShowWarning()
	{
		warningObject.SetActive(true);
		SoundManager.Instance.PlaySound(warningSound, SoundGroup.UI);
	}

	private void HideWarning()
	{
		warningObject.SetActive(false);
	}

	private void Update()
	{
		m_state.UpdateState();

		switch (m_state.State)
		{
			case State.Hiding:
				if (m_state.StateRealTime >= hideDuration)
				{
					m_state.SetState(State.Hidden, false);
				}
				break;
		}

		// On enable the countdown is 0, so the first Update shows a warning and resets it to
		// warningInterval. The warning hides once less than 0.2 s remains, so with 0.5 s each
		// blink stays visible 0.3 s, three times. Ticking continues until the last interval runs
		// out.
		if (m_warningsShown < warningCount || m_timeUntilWarning > 0f)
		{
			m_timeUntilWarning -= Time.deltaTime;
			if (m_warningsShown < warningCount && m_timeUntilWarning <= 0f)
			{
				m_timeUntilWarning = warningInterval;
				++m_warningsShown;
				ShowWarning();
			}
			else if (warningObject.activeSelf && m_timeUntilWarning < 0.2f)
			{
				HideWarning();
			}
		}
	}

	private void LateUpdate()
	{
		// Fades the icon once per ShowLabel, on the first frame the follower reports it is on
		// screen.
		if (m_follower.IsOnScreen && m_iconIsVisible)
		{
			m_iconIsVisible = false;
			Go.to(icon, hideDuration, new GoTweenConfig()
				.floatProp("alpha", 0f)
				.setEaseType(GoEaseType.Linear)
			);
		}

		if (constrainToScreen)
		{
			Vector3 pos = transform.localPosition;
			// Half screen sizes are in UI units. At 1920 x 1080 with adjustment 1, x is clamped to
			// [-810, 810 - extraWidth] and y to [-390, 140]; a background 500 wide makes
			// extraWidth 200.
			float extraWidth = Mathf.Max(background.width - 300, 0);
			int halfScreenWidth = (int)(UICamera.mainCamera.pixelWidth * UIRoot.GetPixelSizeAdjustment(gameObject) / 2f);
			int halfScreenHeight = (int)(UICamera.mainCamera.pixelHeight * UIRoot.GetPixelSizeAdjustment(gameObject) / 2f);
			pos.x = Mathf.Clamp(pos.x, -halfScreenWidth + screenPaddingLeft, halfScreenWidth - screenPaddingRight - extraWidth);
			pos.y = Mathf.Clamp(pos.y, -halfScreenHeight + screenPaddingBottom, halfScreenHeight - screenPaddingTop);
			transform.localPosition = pos;
		}
	}

	private void OnStateEntered(State state)
	{
	}

	private enum State
	{
		Init,
		Showing,
		Hiding,
		Hidden,
	}
}

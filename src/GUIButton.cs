using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A button driven by the UI camera's messages: OnPress marks it pressed, OnClick toggles its
/// selection (per toggleMode) and raises Clicked, OnSelect gives it the controller focus. The
/// theme, when set, restyles it for each state.
/// </summary>
public class GUIButton : MonoBehaviour, IGUINavigatable
{
	public enum State
	{
		Normal,
		Pressed,
		Selected
	}

	public enum ToggleMode
	{
		None,
		Toggle,
		SelectOnly
	}

	[Serializable]
	public class Navigation
	{
		public GameObject up;
	}

	public UISprite sprite;
	public Transform content;
	public UILabel[] contentLabels = new UILabel[0];
	public UIWidget[] contentTintWidgets = new UIWidget[0];
	public ToggleMode toggleMode = ToggleMode.None;
	public ButtonSoundType soundType = ButtonSoundType.Normal;
	public bool selectByDefault = false;
	public Navigation navigation = new Navigation();

	[SerializeField]
	GUIButtonTheme m_theme;

	public Action<GUIButton> Clicked;
	public Action<GUIButton, bool> Focused;
	public Func<GUIButton, GUINavigationDir, bool, bool> CustomNavigate;

	static List<GUIButton> s_buttons = new List<GUIButton>();

	bool m_isPressed;
	bool m_isSelected;
	bool m_isDisabled;
	bool m_isFocused;
	bool m_isClickHidden;
	Vector3 m_initialLocalScale = Vector3.one;

	public GUIButtonTheme Theme
	{
		get { return m_theme; }
		set
		{
			m_theme = value;
			UpdateState();
		}
	}

	public Vector3 InitialLocalScale { get { return m_initialLocalScale; } }

	State CurrentState
	{
		get
		{
			if (m_isPressed)
			{
				return State.Pressed;
			}
			return m_isSelected ? State.Selected : State.Normal;
		}
	}

	public bool IsSelected
	{
		get { return m_isSelected; }
		set
		{
			m_isSelected = value;
			UpdateState();
		}
	}

	public bool IsDisabled
	{
		get { return m_isDisabled; }
		set
		{
			m_isDisabled = value;
			if (m_isDisabled)
			{
				m_isPressed = false;
			}
			UpdateState();
		}
	}

	/// <summary>
	/// Gives the controller focus to the default button of the current screen: the first active
	/// button marked selectByDefault, else the first active one. Touch input has no focus.
	/// </summary>
	public static void SelectDefault()
	{
		if (UICamera.currentScheme != UICamera.ControlScheme.Controller)
		{
			return;
		}
		GUIScreen screen = GUIScreenManager.Instance ? GUIScreenManager.CurrentScreen : null;
		GUIButton first = null;
		foreach (GUIButton button in s_buttons)
		{
			if (!button || !button.gameObject.activeInHierarchy || button.IsDisabled)
			{
				continue;
			}
			if (screen && !IsUnder(button.transform, screen.transform))
			{
				continue;
			}
			if (button.selectByDefault)
			{
				UICamera.selectedObject = button.gameObject;
				return;
			}
			if (first == null)
			{
				first = button;
			}
		}
		if (first != null)
		{
			UICamera.selectedObject = first.gameObject;
		}
	}

	static bool IsUnder(Transform child, Transform root)
	{
		for (Transform t = child; t != null; t = t.parent)
		{
			if (t == root)
			{
				return true;
			}
		}
		return false;
	}

	protected virtual void Awake()
	{
		if (contentLabels == null || contentLabels.Length == 0)
		{
			contentLabels = GetComponentsInChildren<UILabel>(true);
		}
		if (contentTintWidgets == null)
		{
			contentTintWidgets = new UIWidget[0];
		}
		m_initialLocalScale = (content ? content : transform).localScale;
		// A subclass's own OnClick (Title_Button's) takes the engine's click message; the release
		// of the press clicks here then.
		m_isClickHidden = GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null && GetType() != typeof(GUIButton);
	}

	protected virtual void OnEnable()
	{
		if (!s_buttons.Contains(this))
		{
			s_buttons.Add(this);
		}
		UpdateState();
	}

	protected virtual void OnDisable()
	{
		s_buttons.Remove(this);
		m_isPressed = false;
	}

	/// <summary>
	/// Runs before Clicked is raised; subclasses act on their own click here.
	/// </summary>
	protected virtual void OnClicked()
	{
	}

	void OnPress(bool isPressed)
	{
		if (m_isDisabled && isPressed)
		{
			return;
		}
		m_isPressed = isPressed;
		UpdateState();
		if (m_isClickHidden && !isPressed)
		{
			OnClick();
		}
	}

	void OnClick()
	{
		if (m_isDisabled)
		{
			return;
		}
		switch (toggleMode)
		{
		case ToggleMode.Toggle:
			m_isSelected = !m_isSelected;
			break;
		case ToggleMode.SelectOnly:
			m_isSelected = true;
			break;
		}
		UpdateState();
		if (SoundManager.Instance)
		{
			SoundManager.Instance.PlayButtonSound(soundType);
		}
		OnClicked();
		if (Clicked != null)
		{
			Clicked(this);
		}
	}

	void OnSelect(bool isSelected)
	{
		m_isFocused = isSelected;
		UpdateState();
		if (Focused != null)
		{
			Focused(this, isSelected);
		}
	}

	void UpdateState()
	{
		if (m_theme)
		{
			m_theme.ApplyToButton(this, CurrentState, m_isDisabled, m_isFocused);
		}
	}
}

/*
 * Shows a help panel with a version line and, in the Special layout, an extra description whose
 * height enlarges the background. Awake wires the close button and applies Special, so Init must
 * be called again to switch to Normal.
 */
using System;
using ArabicSupport;
using UnityEngine;

public class GUIPiece_Yodo1Help : GUIPiece
{
	public GUIButton m_closeButton;

	public UILabel m_version;

	public UILabel m_invokeDes;

	public UISprite m_bg;

	protected override void Awake()
	{
		base.Awake();
		this.m_closeButton.Clicked += this.CloseDelegate;
		this.Init(GUIPiece_Yodo1Help.Yodo1HelpType.Special);
	}

	public void Init(GUIPiece_Yodo1Help.Yodo1HelpType type)
	{
		this.m_version.text = string.Format(GUIUtils.GetTermTranslation("YODO1_HELP_VERSION_DES"), AppInfo.Version);
		// Normal keeps the base height of 600, while Special adds the description's height, so a
		// height of 120 gives 720.
		this.m_bg.height = 600 + ((!object.Equals(type, GUIPiece_Yodo1Help.Yodo1HelpType.Special)) ? 0 : this.m_invokeDes.height);
		this.m_invokeDes.gameObject.SetActive(object.Equals(type, GUIPiece_Yodo1Help.Yodo1HelpType.Special));
	}

	private void CloseDelegate(GUIButton button)
	{
		this.Hide();
	}

	public override bool OnBack()
	{
		this.Hide();
		return true;
	}

	public enum Yodo1HelpType
	{
		Normal,
		Special
	}
}

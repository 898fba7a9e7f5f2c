/*
 * Shows a localized message box with either one button or two (confirm and cancel), and runs the
 * matching caller callback before hiding. ShowTip sets the layout and stores the callbacks, and
 * the button handlers call them.
 */
using UnityEngine;

public class GUIPiece_Tip : GUIPiece 
{
	public UILabel nextTitle;
	public UILabel titleLabel;
	public UILabel desLabel;
	public GUIButton doButton;
	public GUIButton SureButton;
	public GUIButton CancelButton;
	public GUITransition transition;
	
	public delegate void delegateDo();
	
	delegateDo ClickSureBack;
	delegateDo ClickCancelBack;
	public enum ETipType
	{
		singleButton,
		doubleButton,
		buyButton

	}

	protected override void Awake()
	{
		base.Awake ();
	
		doButton.Clicked += ClickDo;
		SureButton.Clicked += ClickSure;
		CancelButton.Clicked += ClickCancel;
	}

	public override bool OnBack()
	{
		// Back runs the confirm callback only when WeChat is supported, and the box hides either
		// way.
		if (Yodo1SDKManager.isSupportWechat() && this.ClickSureBack != null) {
			this.ClickSureBack();
		}
		Hide();
		return true;
	}
	
	protected override void OnShowing()
	{
		base.OnShowing();
		transition.Show();
	}

	/// <summary>
	/// A single-button box shows only doButton. A double or buy box shows SureButton, labelled
	/// "SURE" or "BUY", together with CancelButton. New callbacks replace the ones from any earlier
	/// call.
	/// </summary>
	public void ShowTip(string title, string des, delegateDo CallSure, delegateDo CallCancel = null, ETipType type = ETipType.singleButton)
	{
		OnShowing ();
		bool twoButtons = false;
		NGUITools.SetActive (nextTitle.gameObject, false);
		NGUITools.SetActive (titleLabel.gameObject, true);
		switch (type) {
		case ETipType.singleButton:
			twoButtons = false;
			break;
		case ETipType.doubleButton:
			NGUITools.SetActive (SureButton.gameObject, true);
			GUIUtils.SetTerm(SureButton.contentLabels[0], "SURE");
			twoButtons = true;
			break;
		case ETipType.buyButton:
			NGUITools.SetActive (SureButton.gameObject, true);
			GUIUtils.SetTerm(SureButton.contentLabels[0], "BUY");
			twoButtons = true;
			break;

		}
		NGUITools.SetActive (doButton.gameObject, !twoButtons);
		NGUITools.SetActive (SureButton.gameObject, twoButtons);
		NGUITools.SetActive (CancelButton.gameObject, twoButtons);
		if (!string.IsNullOrEmpty (title)) {
			GUIUtils.SetTerm (titleLabel, title);
			GUIUtils.SetTerm (nextTitle, title);
		} else {
			titleLabel.text = string.Empty;
		}
		desLabel.text = ReplaceLine (des);
		this.ClickSureBack = CallSure;
		this.ClickCancelBack = CallCancel;
	}

	/// <summary>
	/// Swaps the visible title to nextTitle and returns it for the caller to fill. The next ShowTip
	/// swaps it back.
	/// </summary>
	public UILabel SetLabel(){
		NGUITools.SetActive (nextTitle.gameObject, true);
		NGUITools.SetActive (titleLabel.gameObject, false);
		return nextTitle;
	}

	/// <summary>
	/// Returns the translation of the key, or the string itself when no translation exists, so
	/// plain text can be passed directly.
	/// </summary>
	string ReplaceLine(string str)
	{
		string translation = GUIUtils.GetTermTranslation (str);
		if (string.IsNullOrEmpty (translation)) {
			return str;
		}
		return translation;
	}
	
	/// <summary>
	/// doButton and SureButton behave the same way: each runs the confirm callback, if one is set,
	/// and then hides.
	/// </summary>
	private void ClickDo(GUIButton button)
	{
		if (this.ClickSureBack != null)
		{
			this.ClickSureBack();
		}
		Hide ();
	}

	private void ClickSure(GUIButton button)
	{
		if (this.ClickSureBack != null)
		{
			this.ClickSureBack();
		}
		Hide ();
	}

	private void ClickCancel(GUIButton button)
	{
		if (this.ClickCancelBack != null)
		{
			this.ClickCancelBack();
		}
		Hide ();
	}
}

using UnityEngine;

/// <summary>
/// A small reward/notice popup: a message, optionally the tokens won and a reward icon. Its close
/// button hides it.
/// </summary>
public class GUIPiece_Reward : GUIPiece
{
	public UILabel messageLabel;
	public GameObject tokenObject;
	public UILabel tokenLabel;
	public UISprite iconSprite;
	public GUIButton closeButton;

	public void changeMessageText(string text)
	{
		if (messageLabel)
		{
			messageLabel.text = text;
		}
	}

	public void setToken(int count)
	{
		if (tokenObject)
		{
			tokenObject.SetActive(true);
		}
		if (tokenLabel)
		{
			tokenLabel.text = "+" + count.ToString("N0");
		}
	}

	public void spriteIconShow()
	{
		if (iconSprite)
		{
			iconSprite.gameObject.SetActive(true);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (closeButton)
		{
			closeButton.Clicked += OnCloseButtonClicked;
		}
	}

	private void OnCloseButtonClicked(GUIButton button)
	{
		Hide();
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		// The token line and icon belong to one showing; the next message starts plain.
		if (tokenObject)
		{
			tokenObject.SetActive(false);
		}
		if (iconSprite)
		{
			iconSprite.gameObject.SetActive(false);
		}
	}

	public override bool OnBack()
	{
		if (!IsShowing)
		{
			return false;
		}
		Hide();
		return true;
	}
}

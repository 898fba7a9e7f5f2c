using System;
using UnityEngine;

/// <summary>
/// The "not enough coins/tokens" panel: its buy button buys the first coin or token pack (or runs
/// the caller's buy action), its close button hides it and runs the caller's close action.
/// </summary>
public class GUIPiece_HubGetCoins : GUIPiece
{
	public UILabel titleLabel;
	public GUIButton buyButton;
	public GUIButton closeButton;
	public string coinTitleTerm = "COIN_NOT_ENOUGH";
	public string tokenTitleTerm = "COIN2_NOT_ENOUGH";
	public string coinProductId = "product_coin_1";
	public string tokenProductId = "product_token_1";

	private bool m_isToken;
	private Action m_buyAction;
	private Action m_closeAction;

	public void ShowCoinOrToken(bool isToken, Action buyAction, Action closeAction)
	{
		m_isToken = isToken;
		m_buyAction = buyAction;
		m_closeAction = closeAction;
		if (titleLabel)
		{
			GUIUtils.SetTerm(titleLabel, isToken ? tokenTitleTerm : coinTitleTerm);
		}
		Show(string.Empty);
	}

	protected override void Awake()
	{
		base.Awake();
		if (buyButton)
		{
			buyButton.Clicked += OnBuyButtonClicked;
		}
		if (closeButton)
		{
			closeButton.Clicked += OnCloseButtonClicked;
		}
	}

	private void OnBuyButtonClicked(GUIButton button)
	{
		Hide();
		if (m_buyAction != null)
		{
			m_buyAction();
		}
		else
		{
			Singleton<StoreManager>.Instance.PurchaseProduct(m_isToken ? tokenProductId : coinProductId, false, string.Empty);
		}
	}

	private void OnCloseButtonClicked(GUIButton button)
	{
		Hide();
		if (m_closeAction != null)
		{
			m_closeAction();
		}
	}

	public override bool OnBack()
	{
		if (!IsShowing)
		{
			return false;
		}
		OnCloseButtonClicked(closeButton);
		return true;
	}
}

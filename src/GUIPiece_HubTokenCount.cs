/*
 * Shows the player's token balance and, when clicked, opens the shop on the default token pack.
 */
using UnityEngine;

public class GUIPiece_HubTokenCount : GUIPiece
{
	public GUIButton button;
	public UILabel tokenCountLabel;
	public Item defaultTokenPack;

	private int m_tokenCount;

	protected override void OnShowing()
	{
		base.OnShowing();
		UpdateTokenCount();
		button.Clicked += OnButtonClicked;
	}

	protected override void OnHiding()
	{
		base.OnHiding();
		button.Clicked -= OnButtonClicked;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Polls the saved balance each frame and rewrites the label only when it changes; "N0"
		// adds group separators, e.g. 12345 becomes "12,345" under an English culture.
		if (m_tokenCount != SaveGameManager.Tokens)
		{

			UpdateTokenCount();
		}
	}

	void OnButtonClicked(GUIButton button)
	{
		GUIScreen_HubShop shopScreen = GUIScreen.Get<GUIScreen_HubShop>();
		shopScreen.SelectItem(defaultTokenPack);
		shopScreen.SetPruductTabs(true);
		// If the shop is already open, only the selection and tabs change, with no screen
		// transition.
		if (GUIScreen.Get<GUIScreen_HubShop>().IsOpen == false)
		{
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(shopScreen,"shop");
		}
	}

	private void UpdateTokenCount()
	{
		m_tokenCount = SaveGameManager.Tokens;
		tokenCountLabel.text = m_tokenCount.ToString("N0");
	}
}

using System;
using UnityEngine;

/// <summary>
/// Base of the hub's main screens. ShowGetCoins readies the get-coins piece, whose caller then
/// fills and shows it; the callback runs once when the piece hides.
/// </summary>
public class GUIScreen_HubMain : GUIScreen
{
	Action m_getCoinsClosed;

	public void ShowGetCoins(Action closed)
	{
		GUIPiece_HubGetCoins getCoins = GUIPiece.Get<GUIPiece_HubGetCoins>();
		if (!getCoins)
		{
			return;
		}
		getCoins.Hiding -= OnGetCoinsHiding;
		m_getCoinsClosed = closed;
		getCoins.Hiding += OnGetCoinsHiding;
	}

	void OnGetCoinsHiding()
	{
		GUIPiece.Get<GUIPiece_HubGetCoins>().Hiding -= OnGetCoinsHiding;
		Action closed = m_getCoinsClosed;
		m_getCoinsClosed = null;
		if (closed != null)
		{
			closed();
		}
	}
}

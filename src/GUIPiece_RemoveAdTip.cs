using UnityEngine;

/// <summary>
/// The shop's tip that buying removes the ads; it shows on the product tab until ads are removed.
/// </summary>
public class GUIPiece_RemoveAdTip : GUIPiece
{
	public GameObject tipObject;

	public int productTabIndex;

	public void CheckTipStatus(int tabIndex)
	{
		if (tipObject)
		{
			tipObject.SetActive(!SaveGameManager.RemoveAd && tabIndex == productTabIndex);
		}
	}

	public void HideTip()
	{
		if (tipObject)
		{
			tipObject.SetActive(false);
		}
		Hide();
	}
}

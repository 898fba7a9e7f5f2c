/*
 * Sets the hub title label's text from a localisation term through GUIUtils.SetTerm.
 */
using UnityEngine;

public class GUIPiece_HubScreenTitle : GUIPiece
{
	public UILabel titleLabel;

	public void SetTitleText(string term)
	{
		GUIUtils.SetTerm(titleLabel, term);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}
}

/*
 * On each enable, fills the label from the term and the last player id when logged in online,
 * otherwise blanks it.
 */
using UnityEngine;


public class GUIPlayerIdLabel : MonoBehaviour
{
	
	public UILabel label;
	public string text = "SETTINGS_PLAYER";
	
	
	private void OnEnable()
	{
		if (OnlineManager.Instance && OnlineManager.Instance.IsLoggedIn)
		{
			GUIUtils.SetTerm(label, text, OnlineManager.Instance.LastPlayerId);
		}
		else
		{
			label.text = string.Empty;
		}
	}

	
}

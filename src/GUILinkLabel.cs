/*
 * On each enable, writes url, with the current language code inserted, into the label.
 */
using UnityEngine;

using I2.Loc;

public class GUILinkLabel : MonoBehaviour
{
	public UILabel label;
	
	public string url;

	private void OnEnable()
	{
		label.text = string.Format(url, LocalizationManager.CurrentLanguageCode);
	}
}

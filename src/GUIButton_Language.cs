using UnityEngine;

/// <summary>
/// A button that picks a language; clicking it makes languageName the current language.
/// </summary>
public class GUIButton_Language : GUIButton
{
	public string languageName;

	protected override void OnClicked()
	{
		LocManager.SetLanguage(languageName);
	}
}

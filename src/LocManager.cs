using System;
using UnityEngine;

/// <summary>
/// Holds the chosen language (kept in the player prefs) and tells listeners when it changes.
/// </summary>
public static class LocManager
{
	const string LanguageKey = "Language";

	public static Action LanguageChanged;

	public static string CurrentLanguage
	{
		get { return PlayerPrefs.GetString(LanguageKey); }
	}

	public static void SetLanguage(string languageName)
	{
		if (string.IsNullOrEmpty(languageName) || languageName == CurrentLanguage)
		{
			return;
		}
		PlayerPrefs.SetString(LanguageKey, languageName);
		PlayerPrefs.Save();
		if (LanguageChanged != null)
		{
			LanguageChanged();
		}
	}
}

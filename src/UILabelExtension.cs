/*
 * Lets a UILabel take a GUILabelTheme by handing itself to the theme.
 */
using UnityEngine;

public static class UILabelExtension
{
	public static void ApplyTheme(this UILabel label, GUILabelTheme theme)
	{
		theme.ApplyToLabel(label);
	}
}

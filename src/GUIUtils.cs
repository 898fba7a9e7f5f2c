using UnityEngine;

/// <summary>
/// Helpers for the GUI: localised text for terms, instancing prefabs under widgets, screen
/// density.
/// </summary>
public static class GUIUtils
{
	/// <summary>
	/// Dots per inch assumed for the screen (the common baseline density), used to turn drag
	/// distances in pixels into inches.
	/// </summary>
	public const float DefaultScreenDPI = 160f;

	public static float ScreenDPI
	{
		get { return DefaultScreenDPI; }
	}

	/// <summary>
	/// Returns the text for a term from the language source, filled with the arguments. A term the
	/// source lacks is its own text.
	/// </summary>
	public static string GetTermTranslation(string term, params object[] args)
	{
		if (string.IsNullOrEmpty(term))
		{
			return string.Empty;
		}
		string translation = I2.Loc.LocalizationManager.GetTermTranslation(term) ?? term;
		if (args != null && args.Length > 0)
		{
			translation = string.Format(translation, args);
		}
		return translation;
	}

	public static void SetTerm(UILabel label, string term, params object[] args)
	{
		if (label == null)
		{
			return;
		}
		label.text = GetTermTranslation(term, args);
	}

	/// <summary>
	/// Instantiates the prefab as a child of the parent, at its origin and on its layer.
	/// isInFront and pooled only concern draw order and pooling, which the copy does not need.
	/// </summary>
	public static T Instantiate<T>(T prefab, Component parent, bool isInFront = true, bool pooled = false) where T : Object
	{
		if (prefab == null)
		{
			return null;
		}
		T instance = Object.Instantiate<T>(prefab);
		instance.name = prefab.name;
		Transform instanceTransform = null;
		if (instance is GameObject)
		{
			instanceTransform = (instance as GameObject).transform;
		}
		else if (instance is Component)
		{
			instanceTransform = (instance as Component).transform;
		}
		if (instanceTransform != null && parent != null)
		{
			instanceTransform.parent = parent.transform;
			instanceTransform.localPosition = Vector3.zero;
			instanceTransform.localRotation = Quaternion.identity;
			instanceTransform.gameObject.layer = parent.gameObject.layer;
		}
		return instance;
	}

	/// <summary>
	/// Converts a world position into the local space of the given transform.
	/// </summary>
	public static Vector3 WorldToLocalPosition(Vector3 worldPosition, Transform localSpace)
	{
		return localSpace.InverseTransformPoint(worldPosition);
	}
}

using UnityEngine;

/// <summary>
/// Facts about the device the game runs on.
/// </summary>
public static class PlatformUtils
{
	/// <summary>
	/// An Android TV build; true only when built for TV.
	/// </summary>
	public static bool IsAndroidTV()
	{
#if ANDROID_TV
		return Application.platform == RuntimePlatform.Android;
#else
		return false;
#endif
	}

	/// <summary>
	/// A TV is steered with a gamepad, so it starts in the controller scheme.
	/// </summary>
	public static bool IsGamepadEnabledByDefault()
	{
		return IsAndroidTV();
	}

	/// <summary>
	/// Render textures may be multisampled.
	/// </summary>
	public static bool IsAntiAliasingSupported()
	{
		return true;
	}
}

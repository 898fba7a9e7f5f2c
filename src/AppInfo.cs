using UnityEngine;

/// <summary>
/// The application's version, build and the store it was built for.
/// </summary>
public static class AppInfo
{
	public const string Build = "1";
	public const string StoreName = "Yodo1";

	public static string Version
	{
		get { return Application.version; }
	}
}

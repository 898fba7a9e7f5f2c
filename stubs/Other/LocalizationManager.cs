// Stand-in for I2 Localization's I2.Loc.LocalizationManager: the current language's code.
namespace I2.Loc
{
	public static class LocalizationManager
	{
		/// <summary>
		/// Language code of the current language (the game ships for Simplified Chinese).
		/// </summary>
		public static string CurrentLanguageCode = "zh-CN";
	}
}

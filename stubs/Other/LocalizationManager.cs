// Stand-in for I2 Localization's I2.Loc.LocalizationManager: the current language's code and the terms' texts,
// read from the language source StreamingAssets/Localization/terms.txt (TERM=text lines).
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		/// <summary>
		/// Language code of the current language (the game ships for Simplified Chinese).
		/// </summary>
		public static string CurrentLanguageCode = "zh-CN";

		static Dictionary<string, string> s_terms;

		/// <summary>The term's text, or null when the language source lacks it.</summary>
		public static string GetTermTranslation(string term)
		{
			if (s_terms == null)
			{
				s_terms = new Dictionary<string, string>();
				string path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Localization", "terms.txt");
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int separator = line.IndexOf('=');
						if (separator > 0)
							s_terms[line.Substring(0, separator)] = line.Substring(separator + 1);
					}
				}
			}
			string text;
			return s_terms.TryGetValue(term, out text) ? text : null;
		}
	}
}

// Stand-in for NGUI's NGUIText: the colour encoding used in label colour tags.
using UnityEngine;

public static class NGUIText
{
	/// <summary>
	/// The colour as six hex digits RRGGBB, as a [RRGGBB] label tag takes it.
	/// </summary>
	public static string EncodeColor(Color c)
	{
		int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
		int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
		int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
		return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
	}
}

using UnityEngine;

/// <summary>
/// The piece that covers the screen during a blurred screen change, showing the icon of the
/// place being entered over its background.
/// </summary>
public class GUIPiece_ScreenOverlay : GUIPiece
{
	public TextureResourceLoader iconLoader;
	public TextureResourceLoader iconBackgroundLoader;

	protected override void OnHidden()
	{
		base.OnHidden();
		iconLoader.TextureName = string.Empty;
		iconBackgroundLoader.TextureName = string.Empty;
	}
}

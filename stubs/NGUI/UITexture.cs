// Stand-in for NGUI's UITexture: a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture m_texture;

	public Texture mainTexture
	{
		get { return m_texture; }
		set { m_texture = value; }
	}

	/// <summary>
	/// Sizes the widget to the texture's own pixel size.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (m_texture != null)
		{
			width = m_texture.width;
			height = m_texture.height;
		}
	}
}

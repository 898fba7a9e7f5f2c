// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string m_spriteName;

	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}
}

// Stand-in for NGUI's UIBasicSprite: the shared part of sprites and textures (flip and fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[SerializeField] protected Flip m_flip = Flip.Nothing;
	[SerializeField] protected float m_fillAmount = 1f;

	public Flip flip
	{
		get { return m_flip; }
		set { m_flip = value; }
	}

	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}

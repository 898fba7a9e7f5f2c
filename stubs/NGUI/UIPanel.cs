// Stand-in for NGUI's UIPanel: a group of widgets with its own alpha and clipping rectangle.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float m_alpha = 1f;
	[SerializeField] UIDrawCall.Clipping m_clipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 m_clipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 m_clipOffset = Vector2.zero;
	[SerializeField] Vector2 m_clipSoftness = new Vector2(4f, 4f);

	public override float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return m_clipping; }
		set { m_clipping = value; }
	}

	/// <summary>
	/// Centre (x, y) and size (z, w) of the clipping rectangle, before the clip offset.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return m_clipRange; }
		set { m_clipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return m_clipOffset; }
		set { m_clipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return m_clipSoftness; }
		set { m_clipSoftness = value; }
	}

	/// <summary>
	/// The clipped width, or the screen's width in UI units when the panel does not clip.
	/// </summary>
	public float width
	{
		get
		{
			if (m_clipping != UIDrawCall.Clipping.None) return m_clipRange.z;
			return Screen.width * UIRoot.GetPixelSizeAdjustment(gameObject);
		}
	}

	public float height
	{
		get
		{
			if (m_clipping != UIDrawCall.Clipping.None) return m_clipRange.w;
			return Screen.height * UIRoot.GetPixelSizeAdjustment(gameObject);
		}
	}
}

/*
 * Mirrors a GUI element horizontally when the main camera is flipped. It negates x scale and local
 * x position, swaps left and right pivots on a UIWidget, and mirrors its horizontal anchors.
 */
using UnityEngine;
using I2.Loc;

public class GUIMirrorFlip : MonoBehaviour
{
	private UIWidget m_widget;
	
	private UISprite m_sprite;
	
	private bool m_isFlipped;

	public void UpdateFlip(bool isFlipped)
	{
		// Returning on an unchanged state keeps the position from being negated twice. Flipping on
		// and then off restores the original x.
		if (isFlipped == m_isFlipped)
		{
			return;
		}
		
		m_isFlipped = isFlipped;

		Vector3 pos = transform.localPosition;
		// Scale is rebuilt from one, so any other scale on this object is replaced.
		Vector3 scale = Vector3.one;

		scale.x = m_isFlipped ? -1 : 1;
		pos.x *= -1;

		m_widget = GetComponent<UIWidget>();
		if (m_widget)
		{
			if (m_widget.pivot == UIWidget.Pivot.Left)
			{
				m_widget.pivot = UIWidget.Pivot.Right;
			}
			else if (m_widget.pivot == UIWidget.Pivot.TopLeft)
			{
				m_widget.pivot = UIWidget.Pivot.TopRight;
			}
			else if (m_widget.pivot == UIWidget.Pivot.BottomLeft)
			{
				m_widget.pivot = UIWidget.Pivot.BottomRight;
			}
			else if (m_widget.pivot == UIWidget.Pivot.Right)
			{
				m_widget.pivot = UIWidget.Pivot.Left;
			}
			else if (m_widget.pivot == UIWidget.Pivot.TopRight)
			{
				m_widget.pivot = UIWidget.Pivot.TopLeft;
			}
			else if (m_widget.pivot == UIWidget.Pivot.BottomRight)
			{
				m_widget.pivot = UIWidget.Pivot.BottomLeft;
			}
			
			if (m_widget.isAnchoredHorizontally)
			{
				// Anchors are mirrored about the middle, e.g. left 0.2 and right 0.5 become left
				// 0.5 and right 0.8. Centre pivots are left as they are.
				float leftRelative = m_widget.leftAnchor.relative;
				m_widget.leftAnchor.relative = 1 - m_widget.rightAnchor.relative;
				m_widget.rightAnchor.relative = 1 - leftRelative;
				m_widget.UpdateAnchors();
			}
		}

		transform.localScale = scale;
		transform.localPosition = pos;
	}

	private void OnEnable()
	{
		UpdateFlip(MainCamera.Instance && MainCamera.Instance.FlipHorizontal);
	}
}

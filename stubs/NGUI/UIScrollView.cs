// Stand-in for NGUI's UIScrollView: moves its content (this transform) inside its panel's clipping rectangle.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Momentum in UI units per second; it decays over time while it moves the content.
	/// </summary>
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel m_panel;
	bool m_calculatedBounds;
	Bounds m_bounds;

	public UIPanel panel
	{
		get
		{
			if (m_panel == null)
			{
				m_panel = GetComponent<UIPanel>();
				if (m_panel == null)
				{
					m_panel = gameObject.AddComponent<UIPanel>();
				}
			}
			return m_panel;
		}
	}

	public bool isDragging
	{
		get { return false; }
	}

	/// <summary>
	/// Rectangle of every active widget under the scroll view, in the panel's space.
	/// </summary>
	public Bounds bounds
	{
		get
		{
			if (!m_calculatedBounds)
			{
				m_calculatedBounds = true;
				UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
				if (widgets.Length == 0)
				{
					m_bounds = new Bounds(Vector3.zero, Vector3.zero);
				}
				else
				{
					Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
					foreach (UIWidget widget in widgets)
					{
						Bounds b = widget.CalculateBounds(transform);
						min = Vector3.Min(min, b.min);
						max = Vector3.Max(max, b.max);
					}
					m_bounds = new Bounds((min + max) * 0.5f, max - min);
				}
			}
			return m_bounds;
		}
	}

	public void InvalidateBounds()
	{
		m_calculatedBounds = false;
	}

	/// <summary>
	/// Moves the content so its top-left corner meets the clipping rectangle's top-left corner.
	/// </summary>
	public void ResetPosition()
	{
		InvalidateBounds();
		Bounds b = bounds;
		if (b.size == Vector3.zero)
		{
			return;
		}
		Vector4 clip = ClipArea();
		Vector2 areaMin = new Vector2(clip.x, clip.y);
		Vector2 areaMax = new Vector2(clip.z, clip.w);
		MoveRelative(new Vector3(areaMin.x - b.min.x, areaMax.y - b.max.y, 0f));
	}

	/// <summary>
	/// Moves the content by relative (in the panel's space), shifting the clip offset the opposite
	/// way so the clipping rectangle stays where it is on screen.
	/// </summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 offset = panel.clipOffset;
		offset.x -= relative.x;
		offset.y -= relative.y;
		panel.clipOffset = offset;
	}

	/// <summary>
	/// Moves the content by a world-space amount.
	/// </summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>
	/// Brings content that lies outside the clipping rectangle back inside it (content larger than
	/// the rectangle is kept covering it). Returns whether anything moved.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		if (b.size == Vector3.zero)
		{
			return false;
		}
		Vector4 clip = ClipArea();
		Vector2 offset = Vector2.zero;
		offset.x = ConstrainAxis(b.min.x, b.max.x, clip.x, clip.z);
		offset.y = ConstrainAxis(b.min.y, b.max.y, clip.y, clip.w);
		if (offset.sqrMagnitude > 0.1f)
		{
			currentMomentum = Vector3.zero;
			MoveRelative(new Vector3(offset.x, offset.y, 0f));
			InvalidateBounds();
			return true;
		}
		return false;
	}

	static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
	{
		if (max - min > areaMax - areaMin)
		{
			if (min > areaMin) return areaMin - min;
			if (max < areaMax) return areaMax - max;
		}
		else
		{
			if (min < areaMin) return areaMin - min;
			if (max > areaMax) return areaMax - max;
		}
		return 0f;
	}

	/// <summary>
	/// The clipping rectangle in the panel's space as (minX, minY, maxX, maxY).
	/// </summary>
	Vector4 ClipArea()
	{
		UIPanel p = panel;
		Vector4 region = p.baseClipRegion;
		float w = p.width;
		float h = p.height;
		float cx = region.x + p.clipOffset.x;
		float cy = region.y + p.clipOffset.y;
		if (p.clipping == UIDrawCall.Clipping.None)
		{
			cx = p.clipOffset.x;
			cy = p.clipOffset.y;
		}
		return new Vector4(cx - w * 0.5f, cy - h * 0.5f, cx + w * 0.5f, cy + h * 0.5f);
	}

	void LateUpdate()
	{
		if (currentMomentum.sqrMagnitude < 0.0001f)
		{
			currentMomentum = Vector3.zero;
			return;
		}
		float delta = Time.unscaledDeltaTime;
		MoveRelative(currentMomentum * delta);
		InvalidateBounds();
		currentMomentum *= Mathf.Clamp01(1f - 9f * delta);
	}
}

// Stand-in for NGUI's UIWidget: a rectangle on screen holding colour, size, depth and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color m_color = Color.white;
	[SerializeField] protected Pivot m_pivot = Pivot.Center;
	[SerializeField] protected int m_width = 100;
	[SerializeField] protected int m_height = 100;
	[SerializeField] protected int m_depth = 0;

	public virtual Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public override float alpha
	{
		get { return m_color.a; }
		set { Color c = m_color; c.a = value; color = c; }
	}

	public Pivot pivot
	{
		get { return m_pivot; }
		set { m_pivot = value; }
	}

	public int depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return m_width; }
		// NGUI's width setter also adjusts the anchors of an anchored widget and marks the widget
		// as changed; this stub only clamps the value to minWidth.
		set { m_width = Mathf.Max(value, minWidth); }
	}

	public int height
	{
		get { return m_height; }
		set { m_height = Mathf.Max(value, minHeight); }
	}

	/// <summary>
	/// The pivot as a fraction of the size: x 0 is the left edge, y 0 the bottom edge.
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			float x = 0.5f;
			float y = 0.5f;
			if (m_pivot == Pivot.TopLeft || m_pivot == Pivot.Left || m_pivot == Pivot.BottomLeft) x = 0f;
			else if (m_pivot == Pivot.TopRight || m_pivot == Pivot.Right || m_pivot == Pivot.BottomRight) x = 1f;
			if (m_pivot == Pivot.TopLeft || m_pivot == Pivot.Top || m_pivot == Pivot.TopRight) y = 1f;
			else if (m_pivot == Pivot.BottomLeft || m_pivot == Pivot.Bottom || m_pivot == Pivot.BottomRight) y = 0f;
			return new Vector2(x, y);
		}
	}

	/// <summary>
	/// Bottom-left, top-left, top-right and bottom-right corners in the widget's own space.
	/// </summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * m_width;
			float y0 = -po.y * m_height;
			float x1 = x0 + m_width;
			float y1 = y0 + m_height;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < corners.Length; i++)
			{
				corners[i] = transform.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	/// <summary>
	/// The widget's rectangle in relativeTo's space (world space when relativeTo is null).
	/// </summary>
	public Bounds CalculateBounds(Transform relativeTo)
	{
		Vector3[] corners = worldCorners;
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < corners.Length; i++)
		{
			Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(corners[i]) : corners[i];
			min = Vector3.Min(min, p);
			max = Vector3.Max(max, p);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>
	/// In this stub a widget's own invalidation does nothing, so only the walk over its children
	/// runs; NGUI's Invalidate marks the widget as changed and refreshes its cached alpha.
	/// </summary>
	public virtual void Invalidate(bool includeChildren)
	{
		if (includeChildren)
		{
			foreach (UIWidget child in GetComponentsInChildren<UIWidget>(true))
			{
				if (child != this) child.Invalidate(false);
			}
		}
	}

	public virtual void ParentHasChanged()
	{
		Invalidate(true);
	}

	/// <summary>
	/// This stub only rounds the position; NGUI's MakePixelPerfect also resets the local scale to
	/// the signs of its axes.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}

	protected override void OnAnchor()
	{
		if (isAnchoredHorizontally)
		{
			float left = leftAnchor.target != null ? GetAnchorValue(leftAnchor, true) : transform.localPosition.x - pivotOffset.x * m_width;
			float right = rightAnchor.target != null ? GetAnchorValue(rightAnchor, true) : left + m_width;
			width = Mathf.RoundToInt(right - left);
			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3(left + pivotOffset.x * m_width, pos.y, pos.z);
		}
		if (isAnchoredVertically)
		{
			float bottom = bottomAnchor.target != null ? GetAnchorValue(bottomAnchor, false) : transform.localPosition.y - pivotOffset.y * m_height;
			float top = topAnchor.target != null ? GetAnchorValue(topAnchor, false) : bottom + m_height;
			height = Mathf.RoundToInt(top - bottom);
			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3(pos.x, bottom + pivotOffset.y * m_height, pos.z);
		}
	}
}

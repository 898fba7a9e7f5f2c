// Stand-in for NGUI's UIRect: the base of widgets and panels, holding alpha and the four edge anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public bool isAnchoredHorizontally
	{
		get { return leftAnchor.target != null || rightAnchor.target != null; }
	}

	public bool isAnchoredVertically
	{
		get { return bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>
	/// An anchored rectangle follows its anchors every frame.
	/// </summary>
	protected virtual void Update()
	{
		if (isAnchoredHorizontally || isAnchoredVertically)
		{
			UpdateAnchors();
		}
	}

	/// <summary>
	/// Places the rectangle between its anchors: each edge sits at its relative point of the
	/// target's rectangle plus the absolute offset.
	/// </summary>
	public virtual void UpdateAnchors()
	{
		OnAnchor();
	}

	protected virtual void OnAnchor() { }

	/// <summary>
	/// An anchor's position along one axis in the parent's space: the target widget's edges are
	/// interpolated by the relative value; a plain transform counts as a point.
	/// </summary>
	protected float GetAnchorValue(AnchorPoint anchor, bool horizontal)
	{
		Transform parent = transform.parent;
		Vector3 min;
		Vector3 max;
		UIWidget widget = anchor.target.GetComponent<UIWidget>();
		if (widget != null)
		{
			Vector3[] corners = widget.worldCorners;
			min = corners[0];
			max = corners[2];
		}
		else
		{
			min = anchor.target.position;
			max = min;
		}
		if (parent != null)
		{
			min = parent.InverseTransformPoint(min);
			max = parent.InverseTransformPoint(max);
		}
		float from = horizontal ? min.x : min.y;
		float to = horizontal ? max.x : max.y;
		return from + (to - from) * anchor.relative + anchor.absolute;
	}
}

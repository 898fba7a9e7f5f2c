// Stand-in for NGUI's UITable: lays its children out in rows and columns sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Each child takes the room of the widgets under it. Columns 0 puts every child on one row;
	/// otherwise a new row starts after that many. Rows go down, each as tall as its tallest child.
	/// </summary>
	public void Reposition()
	{
		List<Transform> children = GetChildList(hideInactive);
		int count = children.Count;
		Bounds[] bounds = new Bounds[count];
		for (int i = 0; i < count; i++)
		{
			bounds[i] = CalculateChildBounds(children[i]);
		}

		int cols = columns > 0 ? columns : Mathf.Max(count, 1);
		float[] colWidths = new float[cols];
		int rows = (count + cols - 1) / cols;
		float[] rowHeights = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < count; i++)
		{
			colWidths[i % cols] = Mathf.Max(colWidths[i % cols], bounds[i].size.x);
			rowHeights[i / cols] = Mathf.Max(rowHeights[i / cols], bounds[i].size.y);
		}

		float y = 0f;
		for (int row = 0; row < rows; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols; col++)
			{
				int i = row * cols + col;
				if (i >= count) break;
				Transform child = children[i];
				Vector3 pos = child.localPosition;
				pos.x = x + padding.x - bounds[i].min.x;
				pos.y = -y - padding.y - bounds[i].max.y;
				child.localPosition = pos;
				x += colWidths[col] + padding.x * 2f;
			}
			y += rowHeights[row] + padding.y * 2f;
		}
	}

	/// <summary>
	/// The child's widgets' rectangle in the child's own space, empty when it has none.
	/// </summary>
	static Bounds CalculateChildBounds(Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget widget in widgets)
		{
			Bounds b = widget.CalculateBounds(child);
			min = Vector3.Min(min, b.min);
			max = Vector3.Max(max, b.max);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

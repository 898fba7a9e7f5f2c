// Stand-in for NGUI's UIGrid: lays its children out in fixed-size cells, in child order.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Cell i of a horizontal grid sits at column i % maxPerLine and row i / maxPerLine (one row
	/// when maxPerLine is 0); rows go down. A vertical grid swaps the roles.
	/// </summary>
	public void Reposition()
	{
		List<Transform> children = GetChildList(hideInactive);
		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			float depth = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

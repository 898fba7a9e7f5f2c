// Stand-in for NGUI's UIWidgetContainer: the base of the layout containers (UIGrid, UITable).
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
	/// <summary>
	/// The children to lay out, in child order; inactive ones left out when hideInactive.
	/// </summary>
	protected List<Transform> GetChildList(bool hideInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}
}

// Stand-in for NGUI's UITable.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public Vector2 padding = Vector2.zero;
	[NonSerialized] readonly List<Transform> mChildren = new List<Transform>();

	public List<Transform> children
	{
		get
		{
			if (mChildren.Count == 0)
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					if (child.gameObject.activeSelf)
						mChildren.Add(child);
				}
			}
			return mChildren;
		}
	}

	public void Reposition()
	{
		float y = 0f;
		// One column stacked downward; NGUI's table also lays children out in several columns.
		foreach (Transform child in children)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child);
			Vector3 min = Vector3.Scale(bounds.min, child.localScale);
			Vector3 max = Vector3.Scale(bounds.max, child.localScale);
			Vector3 pos = child.localPosition;
			pos.x = padding.x - min.x;
			pos.y = y - padding.y - max.y;
			child.localPosition = pos;
			y = pos.y + min.y - padding.y;
		}
	}
}

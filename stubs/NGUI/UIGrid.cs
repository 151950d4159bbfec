// Stand-in for NGUI's UIGrid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Center
	{
		None,
		Middle,
	}

	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool repositionNow;
	public Center center = Center.None;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Reposition(false);
	}

	public void Reposition(bool includeInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (includeInactive || child.gameObject.activeSelf)
				list.Add(child);
		}
		if (sorted)
			list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();

		int count = list.Count;
		int line = maxPerLine > 0 ? maxPerLine : Math.Max(count, 1);
		float offsetX = 0f;
		float offsetY = 0f;
		if (center == Center.Middle && count > 0)
		{
			offsetX = (Math.Min(count, line) - 1) * cellWidth * 0.5f;
			offsetY = ((count + line - 1) / line - 1) * cellHeight * 0.5f;
		}
		for (int i = 0; i < count; i++)
		{
			Transform t = list[i];
			// Always fills rows first; NGUI's grid also offers a vertical arrangement.
			t.localPosition = new Vector3(i % line * cellWidth - offsetX, -(i / line) * cellHeight + offsetY, t.localPosition.z);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>Rows that spread over the reels: a bad symbol's column, or the dash row.</summary>
public class ExpandingRowHandler : MonoBehaviour
{
	readonly List<GameObject> shown = new List<GameObject>();

	GameObject Show(string objectName)
	{
		GameObject row = NGUITools.AddChild(gameObject);
		row.name = objectName;
		shown.Add(row);
		return row;
	}

	public void ExpandBadSymbol(int column)
	{
		Show("BadSymbol" + column).transform.position = ReelsManager.Instance.GetReelAnchorPoint(column, UIAnchor.Side.Center);
	}

	public void ExpandDashSymbol()
	{
		Show("Dash");
	}

	public void HideAll()
	{
		foreach (GameObject row in shown)
			NGUITools.Destroy(row);
		shown.Clear();
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>Wilds that grow from a cell over their whole reel, each with its energy background.</summary>
public class ExpandingWildHandler : MonoBehaviour
{
	readonly Dictionary<int, GameObject> expanded = new Dictionary<int, GameObject>();

	public void ExpandSymbol(int reel, int row)
	{
		GameObject wild;
		if (!expanded.TryGetValue(reel, out wild))
		{
			wild = NGUITools.AddChild(gameObject);
			wild.name = "ExpandedWild" + reel;
			wild.AddComponent<UISprite>().spriteName = SlotMachine.SYMBOL_WILD;
			NGUITools.AddChild(wild).name = "EnergyBG";
			expanded[reel] = wild;
		}
		wild.transform.position = ReelsManager.Instance.GetReelAnchorPoint(reel, UIAnchor.Side.Center);
		NGUITools.SetActive(wild, true);
	}

	public void HideAll()
	{
		foreach (GameObject wild in expanded.Values)
			NGUITools.SetActive(wild, false);
	}

	public void HideAllEnergyBG()
	{
		foreach (GameObject wild in expanded.Values)
			NGUITools.SetActive(wild.transform.Find("EnergyBG").gameObject, false);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wilds that grow from a cell over their whole reel: one full symbol grow effect per reel, made from the prefab,
/// placed over the reel, growing from the wild's row. It stays, with its energy background, until hidden.
/// </summary>
public class ExpandingWildHandler : MonoBehaviour
{
	public FullSymbolGrowEffect growEffectPrefab;
	readonly Dictionary<int, FullSymbolGrowEffect> expanded = new Dictionary<int, FullSymbolGrowEffect>();

	/// <summary>The reel's grow effect, or null while the reel has none.</summary>
	public FullSymbolGrowEffect GetEffect(int reel)
	{
		FullSymbolGrowEffect effect;
		return expanded.TryGetValue(reel, out effect) ? effect : null;
	}

	/// <summary>The wild of the reel grows from the row over the reel; a reel already expanded stays as it is.</summary>
	public void ExpandSymbol(int reel, int row)
	{
		FullSymbolGrowEffect effect = GetEffect(reel);
		if (effect == null)
		{
			GameObject go = NGUITools.AddChild(gameObject, growEffectPrefab.gameObject);
			go.name = "ExpandedWild" + reel;
			NGUITools.SetActive(go, false);
			effect = go.GetComponent<FullSymbolGrowEffect>();
			expanded[reel] = effect;
		}
		if (effect.gameObject.activeSelf)
			return;
		effect.transform.position = ReelsManager.Instance.GetReelAnchorPoint(reel, UIAnchor.Side.Center);
		effect.desiredIndex = Mathf.Clamp(row, 0, 2);
		effect.DetectAvailableSprite();
		NGUITools.SetActive(effect.gameObject, true);
	}

	public void HideAll()
	{
		foreach (FullSymbolGrowEffect effect in expanded.Values)
			NGUITools.SetActive(effect.gameObject, false);
	}

	public void HideAllEnergyBG()
	{
		foreach (FullSymbolGrowEffect effect in expanded.Values)
			effect.SetActiveEnergyBG(false);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>The column of symbol objects a reel shows, top to bottom.</summary>
public class SymbolStrip : MonoBehaviour
{
	readonly List<ReelSymbol> symbols = new List<ReelSymbol>();
	int blurOffset;

	/// <summary>Makes the symbols from the ReelsManager's symbol prefab, one symbol height apart.</summary>
	public void Build(int count, float symbolHeight)
	{
		for (int i = 0; i < count; i++)
		{
			ReelSymbol symbol = NGUITools.AddChild(gameObject, ReelsManager.Instance.reelSymbolPrefab.gameObject).GetComponent<ReelSymbol>();
			symbol.name = "symbol" + i;
			symbol.transform.localPosition = new Vector3(0f, (count / 2 - i) * symbolHeight, 0f);
			symbols.Add(symbol);
		}
	}

	public ReelSymbol GetSymbolByIndex(int index)
	{
		return symbols[index];
	}

	public void HideSymbol(int row)
	{
		NGUITools.SetActive(symbols[row + 1].gameObject, false);
	}

	public void ShowSymbol(int row)
	{
		NGUITools.SetActive(symbols[row + 1].gameObject, true);
	}

	/// <summary>Shows another symbol in the row; animated, it comes in with the symbol's blink.</summary>
	public void SwapSymbol(int row, string symbol, bool animated)
	{
		symbols[row + 1].SetSprite(symbol);
		if (animated)
			symbols[row + 1].BlinkSymbol();
	}

	/// <summary>While spinning, the strip's symbols pass by one step a frame in the spin's direction.</summary>
	public void Blur(string[] reelStrip, int direction)
	{
		blurOffset += direction;
		for (int i = 0; i < symbols.Count; i++)
			symbols[i].SetSprite(reelStrip[((blurOffset + i) % reelStrip.Length + reelStrip.Length) % reelStrip.Length]);
	}
}

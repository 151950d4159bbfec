using UnityEngine;

/// <summary>The win boxes: one highlighter over each reel cell, lit for wins and locks, and the darkening behind them.</summary>
public class WinBoxes : MonoSingleton<WinBoxes>
{
	public GameObject darkenBG;
	public WinBoxHighlighter winBoxPrefab;
	WinBoxHighlighter[,] boxes = new WinBoxHighlighter[0, 0];

	SlotMachine Machine
	{
		get { return SlotsEngine.Instance.machine; }
	}

	/// <summary>Makes a box over every cell of the machine, placed where the symbol position manager has the cell.</summary>
	public void CreateWinBoxes()
	{
		foreach (WinBoxHighlighter old in boxes)
			NGUITools.Destroy(old.gameObject);
		boxes = new WinBoxHighlighter[Machine.numberOfReels, Machine.numberOfRows];
		for (int reel = 0; reel < Machine.numberOfReels; reel++)
		{
			for (int row = 0; row < Machine.numberOfRows; row++)
			{
				WinBoxHighlighter box = NGUITools.AddChild(gameObject, winBoxPrefab.gameObject).GetComponent<WinBoxHighlighter>();
				box.name = "WinBox" + reel + "_" + row;
				box.transform.position = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, reel, row + 1);
				box.InitializeTopSymbol(reel, row);
				box.Hide();
				boxes[reel, row] = box;
			}
		}
	}

	public WinBoxHighlighter GetWinBoxHighlighter(int reel, int row)
	{
		return boxes[reel, row];
	}

	/// <summary>
	/// Lights the cell's box for a win: connected to the line, or (with a non-line index of 0 or more) to that
	/// win of the cycler; with showTopSymbol its raised symbol shows, with playEffect its start effect too.
	/// </summary>
	public void AddWinBox(int reel, int row, int line, Color color, bool showTopSymbol, int nonLineIndex, bool cycleWithOthers, bool playEffect)
	{
		WinBoxHighlighter box = boxes[reel, row];
		if (nonLineIndex >= 0)
			box.ConnectNonLineToWinBox(nonLineIndex, cycleWithOthers);
		else
			box.ConnectLineToWinBox(line);
		box.SetColor(color);
		if (showTopSymbol)
			box.ActivateTopSymbol(Machine.GetSymbol(reel, row), true, playEffect, reel, row, playEffect);
		NGUITools.SetActive(darkenBG, true);
	}

	/// <summary>Puts out the boxes that take part in the win cycle; locked and pinned ones stay.</summary>
	public void HideOnlyCyclingWins()
	{
		foreach (WinBoxHighlighter box in boxes)
		{
			if (!box.CycleWithOthers || box.locked)
				continue;
			box.Hide();
			box.ResetWinProps();
			box.DisableTopSymbol(false);
		}
	}

	/// <summary>Puts out every box, pinned or not.</summary>
	public void HideAll()
	{
		foreach (WinBoxHighlighter box in boxes)
		{
			box.Hide();
			box.ResetWinProps();
			if (!box.locked)
				box.DisableTopSymbol(true);
		}
		Undarken();
	}

	public void LockSymbol(int reel, int row, bool lockSymbol, bool forceLock, bool dontShowEffect)
	{
		boxes[reel, row].LockSymbol(lockSymbol, forceLock, dontShowEffect);
	}

	/// <summary>Unlocks the boxes whose cells the machine no longer locks.</summary>
	public void ClearLocks()
	{
		for (int reel = 0; reel < boxes.GetLength(0); reel++)
		{
			for (int row = 0; row < boxes.GetLength(1); row++)
			{
				if (boxes[reel, row].locked && !Machine.symbolsLocked[reel, row])
				{
					boxes[reel, row].HideLock();
					boxes[reel, row].DisableTopSymbol(true);
				}
			}
		}
	}

	public void SetTopSymbolAlwaysActive(int reel, int row, bool state)
	{
		boxes[reel, row].SetTopSymbolAlwaysActive(state);
	}

	public void SynchronizeEffects()
	{
		foreach (WinBoxHighlighter box in boxes)
			box.SynchronizeEffect();
	}

	public void Undarken()
	{
		NGUITools.SetActive(darkenBG, false);
	}
}

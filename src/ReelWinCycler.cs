using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a spin's wins one after another: the winning lines and the sets of cells added for features; each
/// change of the flashing win posts "OnWinningLineColorChange".
/// </summary>
public class ReelWinCycler : MonoSingleton<ReelWinCycler>
{
	const float CycleTime = 1.5f;

	readonly List<ReelWinProperties> wins = new List<ReelWinProperties>();
	int current = -1;
	bool cycling;

	public ReelWinProperties GetCurrentFlashingWin
	{
		get { return current >= 0 && current < wins.Count ? wins[current] : null; }
	}

	public ReelWinProperties GetReelWinPropertyByIndex(int index)
	{
		return index >= 0 && index < wins.Count ? wins[index] : null;
	}

	public int GetReelWinPropIndex(ReelWinProperties win)
	{
		return wins.IndexOf(win);
	}

	public void AddWinProperty(List<SymbolCoordinates> coordinates, Color color, bool cycleWithOthers, string symbolText)
	{
		AddWinProperty(coordinates, color, null, null, cycleWithOthers, symbolText);
	}

	/// <summary>Adds a set of cells as a win, lit in the colour; onShow runs when it flashes, and the wins start cycling if they were not. The caption takes no part.</summary>
	public void AddWinProperty(List<SymbolCoordinates> coordinates, Color color, Action onShow, string caption, bool cycleWithOthers, string symbolText)
	{
		ReelWinProperties win = new ReelWinProperties { highlightColor = color, symbolText = symbolText, coordinates = coordinates, cycleWithOthers = cycleWithOthers, onShow = onShow };
		wins.Add(win);
		int index = wins.Count - 1;
		if (!cycling)
			StartCycle();
		foreach (SymbolCoordinates cell in coordinates)
			WinBoxes.Instance.AddWinBox(cell.reel, cell.row, -1, color, true, index, cycleWithOthers, true);
	}

	/// <summary>Adds the spin's winning lines to the wins and starts cycling them.</summary>
	public void ShowWinnings()
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int line = 0; line < machine.numberOfLines; line++)
		{
			if (machine.lineCreditValues[line] <= 0)
				continue;
			Color color = LinesManager.Instance.GetLineColor(line);
			ReelWinProperties win = new ReelWinProperties { lineNumber = line, highlightColor = color, symbolText = MetricSystem.ConvertCurrencyToMetric(machine.lineCreditValues[line]) };
			for (int reel = 0; reel < machine.LineWinLength(line); reel++)
			{
				win.coordinates.Add(new SymbolCoordinates(reel, machine.paylines[line][reel]));
				WinBoxes.Instance.AddWinBox(reel, machine.paylines[line][reel], line, color, true, -1, true, true);
			}
			wins.Add(win);
		}
		CancelInvoke("NextWin");
		cycling = false;
		if (wins.Count == 0)
			return;
		StartCycle();
	}

	void StartCycle()
	{
		cycling = true;
		current = -1;
		NextWin();
		InvokeRepeating("NextWin", CycleTime, CycleTime);
	}

	void NextWin()
	{
		current = (current + 1) % wins.Count;
		if (wins[current].onShow != null)
			wins[current].onShow();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnWinningLineColorChange");
	}

	public void HideWinnings()
	{
		CancelInvoke("NextWin");
		cycling = false;
		wins.Clear();
		current = -1;
		if (WinBoxes.Instance != null)
			WinBoxes.Instance.HideAll();
	}
}

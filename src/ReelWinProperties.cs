using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One win the cycler shows: a line (lineNumber of 0 or more) or a set of cells, its colour and value text.</summary>
public class ReelWinProperties
{
	public int lineNumber = -1;
	public Color highlightColor;
	public string symbolText;
	public List<SymbolCoordinates> coordinates = new List<SymbolCoordinates>();
	public bool cycleWithOthers = true;
	public Action onShow;
}

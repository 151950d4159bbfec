using System.Collections.Generic;
using System.Linq;

/// <summary>What a machine's mystery symbols turn into: one of its line symbols, at random.</summary>
public static class MysteryReveal
{
	public static string Draw(SlotMachine machine)
	{
		List<string> symbols = machine.pays.Keys.Where(machine.IsLineSymbol).OrderBy(s => s, System.StringComparer.Ordinal).ToList();
		return symbols[UnityEngine.Random.Range(0, symbols.Count)];
	}
}

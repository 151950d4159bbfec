using UnityEngine;

/// <summary>The melty reels' symbol states over the reels: melted after a spin, frozen for the free spins, freed at the end.</summary>
public class MeltyReelEffectHandler : MonoBehaviour
{
	public enum SymbolState
	{
		Free,
		Melted,
		Frozen
	}

	public SymbolState state = SymbolState.Free;

	public void SetMeltedSymbols()
	{
		state = SymbolState.Melted;
	}

	public void SetFrozenSymbols()
	{
		state = SymbolState.Frozen;
	}

	public void ForceFreeAllSymbols()
	{
		state = SymbolState.Free;
	}
}

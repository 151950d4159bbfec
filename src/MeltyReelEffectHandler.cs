using UnityEngine;

/// <summary>
/// The melty reels' symbol effects over the reels, one per cell, copied from the level's melty symbol effect: the
/// machine's melted symbols melt after a spin, freeze for the free spins, and die away when the machine frees them.
/// </summary>
public class MeltyReelEffectHandler : MonoBehaviour
{
	MeltyReelSymbolEffects[,] effects;

	MeltyReelsSlotMachine Machine
	{
		get { return SlotsEngine.Instance.machine as MeltyReelsSlotMachine; }
	}

	/// <summary>The cell's effect, made (with the others) the first time one is asked for.</summary>
	public MeltyReelSymbolEffects GetEffect(int reel, int row)
	{
		if (effects == null)
		{
			SlotMachine machine = SlotsEngine.Instance.machine;
			effects = new MeltyReelSymbolEffects[machine.numberOfReels, machine.numberOfRows];
			for (int column = 0; column < machine.numberOfReels; column++)
			{
				for (int cell = 0; cell < machine.numberOfRows; cell++)
				{
					GameObject go = NGUITools.AddChild(gameObject, LevelManager.CurrentLevel.meltyReelSymbolEffect.gameObject);
					go.name = "MeltySymbol" + column + "_" + cell;
					MeltyReelSymbolEffects effect = go.GetComponent<MeltyReelSymbolEffects>();
					effect.SetSpritesInAtlas();
					effect.PrepAnchor(column, cell);
					effects[column, cell] = effect;
				}
			}
		}
		return effects[reel, row];
	}

	/// <summary>The melted symbols melt; those the machine has freed die away; the others show nothing.</summary>
	public void SetMeltedSymbols()
	{
		Show(MeltyReelSymbolEffects.EffectStage.MELTED, MeltyReelSymbolEffects.EffectStage.DEATH);
	}

	/// <summary>The melted symbols freeze into blocks.</summary>
	public void SetFrozenSymbols()
	{
		Show(MeltyReelSymbolEffects.EffectStage.BLOCKED, MeltyReelSymbolEffects.EffectStage.DEATH);
	}

	/// <summary>Every symbol is free at once, with no effect left.</summary>
	public void ForceFreeAllSymbols()
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < machine.numberOfReels; reel++)
		{
			for (int row = 0; row < machine.numberOfRows; row++)
				GetEffect(reel, row).SetStage(MeltyReelSymbolEffects.EffectStage.NONE);
		}
	}

	void Show(MeltyReelSymbolEffects.EffectStage melted, MeltyReelSymbolEffects.EffectStage freed)
	{
		if (Machine == null)
			return;
		for (int reel = 0; reel < Machine.numberOfReels; reel++)
		{
			for (int row = 0; row < Machine.numberOfRows; row++)
			{
				MeltyReelSymbolEffects effect = GetEffect(reel, row);
				if (Machine.meltedSymbols[reel, row])
					effect.SetStage(melted);
				else if (effect.CurrentStage == MeltyReelSymbolEffects.EffectStage.MELTED || effect.CurrentStage == MeltyReelSymbolEffects.EffectStage.BLOCKED)
					effect.SetStage(freed);
				else
					effect.SetStage(MeltyReelSymbolEffects.EffectStage.NONE);
			}
		}
	}
}

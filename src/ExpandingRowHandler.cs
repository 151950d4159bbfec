using UnityEngine;

/// <summary>
/// Rows that spread over the reels on the pits machine, shown by a full row grow effect made from the prefab: a rock's
/// row from the rock's reel, and the row a dash lit from the first reel.
/// </summary>
public class ExpandingRowHandler : MonoBehaviour
{
	public FullRowGrowEffect rowEffectPrefab;
	FullRowGrowEffect effect;

	/// <summary>The grow effect, made the first time a row expands.</summary>
	public FullRowGrowEffect Effect
	{
		get
		{
			if (effect == null)
			{
				GameObject go = NGUITools.AddChild(gameObject, rowEffectPrefab.gameObject);
				go.name = "FullRowGrowEffect";
				effect = go.GetComponent<FullRowGrowEffect>();
				effect.SetAllActive(false);
			}
			return effect;
		}
	}

	PitsSlotMachine Machine
	{
		get { return SlotsEngine.Instance.machine as PitsSlotMachine; }
	}

	/// <summary>The reel just stopped: each rock on it caves its row in from there.</summary>
	public void ExpandBadSymbol(int column)
	{
		for (int row = 0; Machine != null && row < Machine.numberOfRows; row++)
		{
			if (!Machine.badSymbols[column, row])
				continue;
			Effect.PrepBadEffects(column, row);
			Effect.SetBadActive(row, true);
		}
	}

	/// <summary>The reels stopped: each row a dash lit grows from the first reel.</summary>
	public void ExpandDashSymbol()
	{
		for (int row = 0; Machine != null && row < Machine.numberOfRows; row++)
		{
			if (!Machine.expandingRows[row])
				continue;
			Effect.PrepDashEffects(row);
			Effect.SetDashActive(row, true);
		}
	}

	public void HideAll()
	{
		if (effect != null)
			effect.SetAllActive(false);
	}
}

using UnityEngine;

/// <summary>
/// Reveals the mystery stacks once the reels have stopped: the reels showing mystery symbols are covered with the
/// mystery texture, the spinners turn up each reel's mystery symbol, and the reels then show what their mystery
/// symbols turned into.
/// </summary>
public class MysteryStacksReveal : MonoBehaviour
{
	public MysterySymbolSpinners spinners;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_Postspin");
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSlotsEngine_Postspin");
	}

	void OnSlotsEngine_Postspin()
	{
		MysteryStacksSlotMachine machine = SlotsEngine.Instance.machine as MysteryStacksSlotMachine;
		if (machine == null || !machine.HasMystery)
			return;
		for (int reel = 0; reel < spinners.mysteryTexture.Length && reel < machine.numberOfReels; reel++)
			spinners.mysteryTexture[reel].enabled = machine.reelsWithMystery[reel];
		MysterySymbolSpinners.startSpinning(Revealed);
	}

	void Revealed()
	{
		foreach (Reel reel in ReelsManager.Instance.reels)
			reel.UpdateNextSymbolStripSprites();
	}
}

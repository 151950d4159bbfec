/// <summary>A symbol over a reel cell that turns into another symbol.</summary>
public class AnimatedSwapReelSymbol : ReelSymbol
{
	int reel;
	int row;

	public void SetupReelPos(int reelIndex, int rowIndex, bool hide)
	{
		reel = reelIndex;
		row = rowIndex;
		if (hide)
			NGUITools.SetActive(sprite.gameObject, false);
	}

	/// <summary>Shows the new symbol over the cell, and on the reel beneath it.</summary>
	public void Play(string symbol)
	{
		NGUITools.SetActive(sprite.gameObject, true);
		SetSprite(symbol);
		ReelsManager.Instance.SwapSymbol(reel, row, symbol, false);
	}
}

/// <summary>A symbol over a reel cell that turns into another symbol.</summary>
public class AnimatedSwapReelSymbol : ReelSymbol
{
	/// <summary>Shows the new symbol over the cell, and on the reel beneath it.</summary>
	public void Play(string symbol)
	{
		NGUITools.SetActive(sprite.gameObject, true);
		SetSprite(symbol);
		ReelsManager.Instance.SwapSymbol(reel, row, symbol, false);
	}
}

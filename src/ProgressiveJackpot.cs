/// <summary>A progressive jackpot; the game has none running unless one is set.</summary>
public class ProgressiveJackpot
{
}

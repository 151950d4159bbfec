/// <summary>The award given to a player low on credits. This game gives none, so none is ever ready.</summary>
public static class ConsolationAward
{
	public static bool GetReadyToGrantLowCreditAward()
	{
		return false;
	}
}

/// <summary>The credit betting mode: its minimum bet.</summary>
public static class CurrencyMode
{
	public static decimal getCreditBetMode()
	{
		return Economy.getBet(0);
	}
}

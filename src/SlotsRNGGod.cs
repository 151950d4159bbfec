/// <summary>The slots' luck: how many spins still have a boosted chance of five of a kind.</summary>
public static class SlotsRNGGod
{
	public static int fifthBoostedSpins;
}

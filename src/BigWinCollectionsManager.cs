/// <summary>Big wins by machine: the machine the player last launched.</summary>
public static class BigWinCollectionsManager
{
	public static string lastMachineName;
}

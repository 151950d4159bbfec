using System;

/// <summary>The slots game's side of the app: which game this build is, and the game's saved data.</summary>
public class SlotsApp
{
	static SlotsData data;

	public static SlotsData Data
	{
		get { return data ?? (data = SlotsData.Load()); }
	}

	public static string GamePathName
	{
		get { return App.Config.gamePathName; }
	}

	public static GlobalGameNames.GameNames getGame()
	{
		return GlobalGameNames.currentGame;
	}

	public static UmbrellaGames.GameNames GetUmbrellaGame()
	{
		return (UmbrellaGames.GameNames)Enum.Parse(typeof(UmbrellaGames.GameNames), App.Config.umbrellaGame);
	}
}

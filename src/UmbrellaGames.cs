/// <summary>The games an umbrella app holds.</summary>
public class UmbrellaGames
{
	public enum GameNames
	{
		ELVIS_COMPLETE,
		FLAPJACK,
		Game_016,
		Game_025,
		Game_031,
		Game_035,
		Game_036,
		Game_042,
		Game_064,
		Game_066,
		Game_071,
		Game_074,
		Game_075,
		VIDEO_POKER
	}
}

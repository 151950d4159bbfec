using System;

/// <summary>The games the app's code serves; currentGame is the one this build is, from the config.</summary>
public class GlobalGameNames
{
	public enum GameNames
	{
		A_LASTING_LEGACY,
		BIBLE,
		BINGO,
		BLACKJACK,
		CLASSIC,
		fourD,
		FRUIT,
		Game_024_SH,
		Game_028_IP,
		Game_030_HP,
		Game_037_JCMD,
		Game_038_FP,
		Game_059_BV,
		Game_062_CSI,
		Game_073_RF,
		Game_074_LBH,
		Game_QUESTAPP_CASHSLAM,
		Game_UMBRELLA,
		JESTERS,
		KENO,
		MONOPOLY,
		MULTI_SLOTS,
		PearlPalaceHeaven,
		POKER,
		SBW,
		STANDARD,
		TEEN_PATTI,
		UMBRELLA
	}

	public static GameNames currentGame = (GameNames)Enum.Parse(typeof(GameNames), App.Config.game);
}

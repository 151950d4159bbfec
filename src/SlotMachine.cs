using System.Collections.Generic;
using UnityEngine;

/// <summary>A machine's reels, lines and pays, from its level definition, and the stops its reels show.</summary>
public class SlotMachine
{
	public enum MachineType
	{
		Casino,
		TheFruit,
		GoldenDragon,
		BlazingSevens,
		DoubleDiamond,
		FiveStar,
		FlamingPhoenix,
		PhoenixDeluxe,
		FortunateWheel,
		ThunderBuffalo,
		Chicken,
		BirthdayParty,
		MeltyReels,
		MysteryStacks2,
		Pits,
		Starburst,
		SuperWoman,
		WomanDeluxe,
		Werewolf,
		Werewolf2
	}

	public enum SpinType
	{
		NORMAL,
		FREESPIN,
		RESPIN,
		BONUS
	}

	public static class ReelToken
	{
		/// <summary>No special spin is pending: the next spin is a normal one.</summary>
		public const SpinType NONE = SpinType.NORMAL;
	}

	public const string SYMBOL_WILD = "wild";
	public const string SYMBOL_SCATTER = "scatter";
	public const string SYMBOL_FREESPIN = "freespin";
	public const string SYMBOL_MINIGAME = "minigame";
	public const string SYMBOL_JACKPOT = "jackpot";
	public const string SYMBOL_XP = "xp";

	public MachineType type;
	public int numberOfReels;
	public int numberOfRows;
	public int numberOfLines;
	public string[][] reelStrips;
	public int[][] paylines;
	public Dictionary<string, decimal[]> pays;

	/// <summary>Each reel's strip index shown in the top row.</summary>
	protected int[] stops;

	public SlotMachine(LevelDefinition level)
	{
		type = level.machineType;
		numberOfReels = level.reels;
		numberOfRows = level.rows;
		numberOfLines = level.lines;
		reelStrips = level.reelStrips;
		paylines = level.paylines;
		pays = level.pays;
		stops = new int[numberOfReels];
	}

	/// <summary>The symbol the reel shows in the row (0 being the top row).</summary>
	public string GetSymbol(int reel, int row)
	{
		return SymbolAt(stops, reel, row);
	}

	protected string SymbolAt(int[] reelStops, int reel, int row)
	{
		string[] strip = reelStrips[reel];
		return strip[(reelStops[reel] + row) % strip.Length];
	}

	public bool IsWild(string symbol)
	{
		return symbol == SYMBOL_WILD;
	}

	/// <summary>A symbol that pays on lines by itself; the wild and the feature symbols are not.</summary>
	public bool IsLineSymbol(string symbol)
	{
		return !IsWild(symbol) && pays.ContainsKey(symbol);
	}

	/// <summary>The price of one spin on all lines: the bet per line times the lines, or the bet itself with percentage bets.</summary>
	public decimal PlayPriceForBetLevel(decimal bet)
	{
		return Economy.usingPercentageBets ? bet : bet * numberOfLines;
	}

	/// <summary>
	/// The pay of the line for the stops, in line bets: the longest run from the first reel of one line symbol,
	/// wilds standing in for it, or the run of leading wilds when that pays more.
	/// </summary>
	protected decimal LinePay(int[] reelStops, int line)
	{
		string symbol = null;
		int count = 0;
		int wilds = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			string current = SymbolAt(reelStops, reel, paylines[line][reel]);
			if (IsWild(current))
			{
				if (symbol == null)
					wilds++;
			}
			else if (symbol == null && IsLineSymbol(current))
			{
				symbol = current;
			}
			else if (current != symbol)
			{
				break;
			}
			count++;
		}
		decimal pay = symbol == null ? 0 : Pay(symbol, count);
		return System.Math.Max(pay, Pay(SYMBOL_WILD, wilds));
	}

	decimal Pay(string symbol, int count)
	{
		decimal[] symbolPays;
		if (count < 3 || !pays.TryGetValue(symbol, out symbolPays) || count - 3 >= symbolPays.Length)
			return 0;
		return symbolPays[count - 3];
	}

	/// <summary>
	/// The payout of one spin that a tournament opponent plays at the tournament bet: random stops on every
	/// reel, paid by the lines. The machine's own stops are left as they are.
	/// </summary>
	public decimal RunOpponentTournamentSpin()
	{
		int[] spinStops = new int[numberOfReels];
		for (int reel = 0; reel < numberOfReels; reel++)
			spinStops[reel] = Random.Range(0, reelStrips[reel].Length);
		decimal lineBet = PlayPriceForBetLevel(Game.tournamentBuyin) / numberOfLines;
		decimal total = 0;
		for (int line = 0; line < numberOfLines; line++)
			total += LinePay(spinStops, line) * lineBet;
		return total;
	}
}

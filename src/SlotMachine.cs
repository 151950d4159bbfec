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
		Werewolf2,
		WealthGod,
		MysteryStacks
	}

	public enum SpinType
	{
		NORMAL,
		FREESPIN,
		RESPIN,
		BONUS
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

	/// <summary>A spin's win at or above this many times its price is a big win.</summary>
	const int BigWinTimesPrice = 10;
	/// <summary>The free spins that three or more free-spin symbols grant.</summary>
	protected const int FreeSpinsGranted = 10;
	const int FeatureSymbolsNeeded = 3;

	/// <summary>The price of a spin is the bet per line times this (the machine's lines).</summary>
	public decimal betBaseMult;
	public decimal spinBetLevel;
	public int spinLineLevel;
	public decimal currentPlayPrice;
	public SpinType spinType = SpinType.NORMAL;
	public decimal creditWinningsMult = 1;
	public decimal finalCreditPayout;
	public bool bigWin;
	public decimal[] lineCreditValues;
	int[] lineWinLengths;
	public List<int> fullWinningLines = new List<int>();
	public bool[,] slotWinningSymbols;
	public bool[,] scatterWinningSymbols;
	public bool[,] symbolsLocked;
	public bool[] reelsLocked;
	public int[] reelNudgeSteps;
	public bool nudging;
	public bool waysPay;
	public List<bool[,]> waysWinningSymbols = new List<bool[,]>();
	public int numFreespinSymbols;
	public int numMinigameSymbols;
	public bool freespinFeatureTriggered;
	public bool minigameFeatureTriggered;
	public int freespinRetryCount;
	public decimal minigameCreditValue;
	public decimal minigameHitCreditValue;
	readonly bool hasMiniGame;
	readonly List<SpinType> tokens = new List<SpinType>();

	/// <summary>Each reel's strip index shown in the top row.</summary>
	protected int[] stops;
	/// <summary>What the machine's features turned the cells of the last spin into: null where the reel's own symbol stays.</summary>
	protected string[,] featureSymbols;

	public SlotMachine(LevelDefinition level)
	{
		type = level.machineType;
		numberOfReels = level.reels;
		numberOfRows = level.rows;
		numberOfLines = level.lines;
		reelStrips = level.reelStrips;
		paylines = level.paylines;
		pays = level.pays;
		hasMiniGame = !string.IsNullOrEmpty(level.miniGame);
		stops = new int[numberOfReels];
		betBaseMult = numberOfLines;
		spinLineLevel = numberOfLines;
		lineCreditValues = new decimal[numberOfLines];
		lineWinLengths = new int[numberOfLines];
		slotWinningSymbols = new bool[numberOfReels, numberOfRows];
		scatterWinningSymbols = new bool[numberOfReels, numberOfRows];
		symbolsLocked = new bool[numberOfReels, numberOfRows];
		reelsLocked = new bool[numberOfReels];
		reelNudgeSteps = new int[numberOfReels];
		featureSymbols = new string[numberOfReels, numberOfRows];
	}

	/// <summary>The kind of the next spin: the first token waiting, else a normal spin.</summary>
	public SpinType NextToken()
	{
		return tokens.Count > 0 ? tokens[0] : SpinType.NORMAL;
	}

	public int GetTokenCount(SpinType type)
	{
		return tokens.FindAll(t => t == type).Count;
	}

	public void AddTokens(SpinType type, int count)
	{
		for (int i = 0; i < count; i++)
			tokens.Add(type);
	}

	public void RemoveTokens(SpinType type)
	{
		tokens.RemoveAll(t => t == type);
	}

	/// <summary>Spins that come before those already waiting, as a feature's respins do.</summary>
	public void InsertTokens(SpinType type, int count)
	{
		for (int i = 0; i < count; i++)
			tokens.Insert(0, type);
	}

	/// <summary>The lines played, from one up to all of the machine's lines.</summary>
	public void SetLineLevel(int lines)
	{
		spinLineLevel = Mathf.Clamp(lines, 1, numberOfLines);
	}

	/// <summary>A mini game's pick, in multiples of the spin's price.</summary>
	public decimal calcMinigameWinnings(decimal value)
	{
		return value * currentPlayPrice;
	}

	/// <summary>Plays the next spin at the bet: takes its token, draws a stop on every unlocked reel and evaluates what shows.</summary>
	public virtual void Spin(decimal bet)
	{
		spinType = NextToken();
		if (tokens.Count > 0)
			tokens.RemoveAt(0);
		spinBetLevel = bet;
		currentPlayPrice = PlayPriceForBetLevel(bet);
		minigameCreditValue = 0;
		minigameHitCreditValue = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			if (!reelsLocked[reel])
				stops[reel] = Random.Range(0, reelStrips[reel].Length);
		}
		Evaluate();
	}

	/// <summary>The wins of the symbols showing: lines, feature symbols, the payout and the tokens they grant.</summary>
	protected virtual void Evaluate()
	{
		System.Array.Clear(slotWinningSymbols, 0, slotWinningSymbols.Length);
		System.Array.Clear(scatterWinningSymbols, 0, scatterWinningSymbols.Length);
		fullWinningLines.Clear();
		decimal lineBet = currentPlayPrice / spinLineLevel;
		decimal total = 0;
		for (int line = 0; line < numberOfLines; line++)
		{
			int count = 0;
			lineCreditValues[line] = line < spinLineLevel ? LineWin(stops, line, out count) * lineBet : 0;
			lineWinLengths[line] = count;
			if (lineCreditValues[line] == 0)
				continue;
			total += lineCreditValues[line];
			for (int reel = 0; reel < count; reel++)
				slotWinningSymbols[reel, paylines[line][reel]] = true;
			if (count == numberOfReels)
				fullWinningLines.Add(line);
		}
		numFreespinSymbols = MarkFeature(SYMBOL_FREESPIN);
		numMinigameSymbols = MarkFeature(SYMBOL_MINIGAME);
		MarkFeature(SYMBOL_SCATTER);
		MarkFeature(SYMBOL_JACKPOT);
		freespinFeatureTriggered = numFreespinSymbols >= FeatureSymbolsNeeded;
		minigameFeatureTriggered = hasMiniGame && numMinigameSymbols >= FeatureSymbolsNeeded;
		if (freespinFeatureTriggered)
			AddTokens(SpinType.FREESPIN, FreeSpinsGranted);
		finalCreditPayout = total * creditWinningsMult;
		bigWin = finalCreditPayout >= currentPlayPrice * BigWinTimesPrice;
	}

	/// <summary>A feature's prize, paid with the spin's win.</summary>
	protected void AddFeaturePay(decimal credits)
	{
		finalCreditPayout += credits;
		bigWin = finalCreditPayout >= currentPlayPrice * BigWinTimesPrice;
	}

	/// <summary>How many of the symbol show; with enough of them, they are marked as a feature win.</summary>
	int MarkFeature(string symbol)
	{
		int count = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (GetSymbol(reel, row) == symbol)
					count++;
			}
		}
		for (int reel = 0; reel < numberOfReels && count >= FeatureSymbolsNeeded; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (GetSymbol(reel, row) == symbol)
					scatterWinningSymbols[reel, row] = true;
			}
		}
		return count;
	}

	/// <summary>The symbol of the reel in the row (0 being the top row), as the machine's features left it.</summary>
	public string GetSymbol(int reel, int row)
	{
		return SymbolAt(stops, reel, row);
	}

	/// <summary>How many reels from the first one the line's win of the last spin covers.</summary>
	public int LineWinLength(int line)
	{
		return lineWinLengths[line];
	}

	/// <summary>The symbol of the strip at the row from the reel's stop, rows above the top counted from -1: what the reel lands on, before the machine's features.</summary>
	public string GetSymbolAround(int reel, int row)
	{
		int length = reelStrips[reel].Length;
		return reelStrips[reel][((stops[reel] + row) % length + length) % length];
	}

	protected string SymbolAt(int[] reelStops, int reel, int row)
	{
		if (reelStops == stops && featureSymbols[reel, row] != null)
			return featureSymbols[reel, row];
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

	/// <summary>The price of one spin on the lines played: the bet per line times the lines, or the bet itself with percentage bets.</summary>
	public decimal PlayPriceForBetLevel(decimal bet)
	{
		return Economy.usingPercentageBets ? bet : bet * spinLineLevel;
	}

	/// <summary>
	/// The pay of the line for the stops, in line bets: the longest run from the first reel of one line symbol,
	/// wilds standing in for it, or the run of leading wilds when that pays more; and how many reels the paid run covers.
	/// </summary>
	protected decimal LineWin(int[] reelStops, int line, out int paidCount)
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
		decimal wildPay = Pay(SYMBOL_WILD, wilds);
		paidCount = wildPay > pay ? wilds : pay > 0 ? count : 0;
		return System.Math.Max(pay, wildPay);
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
		decimal lineBet = Economy.usingPercentageBets ? Game.tournamentBuyin / numberOfLines : Game.tournamentBuyin;
		decimal total = 0;
		for (int line = 0; line < numberOfLines; line++)
			total += LineWin(spinStops, line, out int count) * lineBet;
		return total;
	}
}

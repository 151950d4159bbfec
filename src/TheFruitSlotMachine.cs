/// <summary>
/// The fruit machine: a bonus symbol landing on the top row turns into a fruit; three or more of them pay a prize
/// of the spin's price for each.
/// </summary>
public class TheFruitSlotMachine : SlotMachine
{
	public const string SYMBOL_BONUS = "bonus";
	/// <summary>The bonus symbols the prize needs.</summary>
	public const int BonusSymbolsNeeded = 3;
	static readonly string[] Fruits = { "cherry", "melon", "bell" };

	/// <summary>The reels with a bonus symbol on the top row in this spin.</summary>
	public bool[] bonusSymbols;
	/// <summary>The fruit a bonus symbol on each reel's top row turns into in this spin.</summary>
	readonly string[] bonusFruits;

	public TheFruitSlotMachine(LevelDefinition level) : base(level)
	{
		bonusSymbols = new bool[numberOfReels];
		bonusFruits = new string[numberOfReels];
	}

	public override void Spin(decimal bet)
	{
		for (int reel = 0; reel < numberOfReels; reel++)
			bonusFruits[reel] = Fruits[UnityEngine.Random.Range(0, Fruits.Length)];
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		int count = 0;
		minigameHitCreditValue = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			bonusSymbols[reel] = GetSymbolAround(reel, 0) == SYMBOL_BONUS;
			featureSymbols[reel, 0] = bonusSymbols[reel] ? bonusFruits[reel] : null;
			if (bonusSymbols[reel])
				count++;
		}
		base.Evaluate();
		if (count < BonusSymbolsNeeded)
			return;
		for (int reel = 0; reel < numberOfReels; reel++)
			scatterWinningSymbols[reel, 0] = bonusSymbols[reel];
		minigameHitCreditValue = count * currentPlayPrice;
		AddFeaturePay(minigameHitCreditValue);
	}
}

/// <summary>
/// The chicken machine: a chicken on the first, the middle and the last reel triggers a prize selection like the free
/// spins one. Three prizes (multiples of the spin's price) hide behind the choices; the one picked is paid with the
/// spin's win.
/// </summary>
public class ChickenSlotMachine : SlotMachine
{
	public const string SYMBOL_CHICKEN = "chicken";
	static readonly int[] PrizeTimesPrice = { 5, 10, 25 };

	public bool bonusPrizeTriggered;
	/// <summary>The prizes behind the choices of this spin's selection.</summary>
	public decimal[] bonusPrizes = new decimal[PrizeTimesPrice.Length];
	/// <summary>The prize picked in this spin's selection; 0 until one is.</summary>
	public decimal bonusPrizeWon;

	public ChickenSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		// The prizes are dealt out in a random order behind the choices.
		int[] order = { 0, 1, 2 };
		for (int i = order.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int swap = order[i];
			order[i] = order[j];
			order[j] = swap;
		}
		base.Spin(bet);
		for (int i = 0; i < order.Length; i++)
			bonusPrizes[i] = PrizeTimesPrice[order[i]] * currentPlayPrice;
	}

	protected override void Evaluate()
	{
		bonusPrizeWon = 0;
		bonusPrizeTriggered = Shows(0) && Shows(numberOfReels / 2) && Shows(numberOfReels - 1);
		base.Evaluate();
	}

	bool Shows(int reel)
	{
		for (int row = 0; row < numberOfRows; row++)
		{
			if (GetSymbol(reel, row) == SYMBOL_CHICKEN)
				return true;
		}
		return false;
	}

	/// <summary>The player's pick in the prize selection: its prize is paid with the spin's win. Only the first pick counts.</summary>
	public void ChoosePrize(int choice)
	{
		if (!bonusPrizeTriggered || bonusPrizeWon > 0)
			return;
		bonusPrizeWon = bonusPrizes[choice];
		AddFeaturePay(bonusPrizeWon);
	}
}

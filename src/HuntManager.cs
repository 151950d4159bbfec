/*
 * Runs the hunt minigame. Each tile can be picked once and draws a value through the slot machine.
 * A nonzero value pays out and counts toward a 200-item goal kept in PlayerPrefs, and a zero
 * counts as a bad. The game ends at three bads or when every tile has been picked. It then pays a
 * bonus if the goal was reached and adds the total to the machine's minigame credit value.
 * sampleGame plays the same rules without tiles, using the shared static fields.
 */
using UnityEngine;

public class HuntManager : MonoBehaviour 
{
	static int maxBads = 3;
	static int itemsToFind = 200;
	
	public HuntButton[] huntButtons;
	
	/// <summary>
	/// Three of the ten entries are zero and become bads. roller draws the index, with
	/// roller.replacement set to true in Start.
	/// </summary>
	static decimal[] values = new decimal[]  //  10 values to pick from at random
	{
		0m,0m,0m,
		0.05m,
		0.07m,
		0.08m,
		0.1m,
		0.1m,
		0.15m,
		0.25m
	};

	static bool locked = true;
	
	static int	badsFound = 0;
	static decimal	winnings = 0;
	static int itemsFound = 0;

	private HuntGameUI huntGameUI;
	static int goodsFound = 0;
	
	static RandomSet roller = new RandomSet();
	bool firstPressed = true;
	public AudioClip collectSound;
	public AudioClip coinsSound;
	public AudioClip poisonSound;
	public AudioClip wrongSound;
	static decimal bigWinAmount = 5m;

	public void Start  () 
	{
		foreach (HuntButton button in this.huntButtons)
		{
			button.ButtonSelected += HuntButtonPressed;
		}
		
		this.huntGameUI = FindObjectOfType(typeof(HuntGameUI)) as HuntGameUI;
		
		itemsFound = PlayerPrefs.GetInt("Hunt_ItemsFound") % itemsToFind;
		
		roller.clear();
		roller.replacement = true;
		roller.addIntRange(0, values.Length-1);
		goodsFound = 0;
		badsFound = 0;
		winnings = 0;
		
		this.huntGameUI.ShowProgress(itemsFound, itemsToFind);
		
		locked = false;

		huntGameUI.SetBad(HuntManager.maxBads);
	}
	
	
	void HuntButtonPressed(object sender, System.EventArgs e)
	{
		if (locked)
			return;
		
		if (firstPressed)
		{
			huntGameUI.instructionsScreen.SetActive(false);
			firstPressed = false;
		}
		
		// prevent any double-clicks (not sure this can even happen but lets' be safe)
		
		(sender as HuntButton).ButtonSelected -= HuntButtonPressed;
		
		decimal val = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(values[roller.roll(false)]);
		

		if (val == 0)
		{
			badsFound++;
			(sender as HuntButton).revealBadImg();
			this.huntGameUI.showBombLabel();

			// The poison sound plays only in the SBW game; every other game plays the wrong sound.
			if(SlotsApp.getGame() == GlobalGameNames.GameNames.SBW)
			{							
				SoundManager.PlaySFX(poisonSound, false);
			}
			else
			{
				SoundManager.PlaySFX(wrongSound, false);
			}
		}
		else
		{
			winnings += val;
			// Only good picks advance the saved goal count. goodsFound counts picks for this game
			// only and is reset in Start.
			itemsFound++;	
			goodsFound++;
			
			this.huntGameUI.ShowProgress(itemsFound, itemsToFind);
			(sender as HuntButton).revealCreditsAmount(val);
			SoundManager.PlaySFX(coinsSound, false);
		}
		
		(sender as HuntButton).revealBackImg();

		this.huntGameUI.ShowProgress(itemsFound, itemsToFind);
		
		// The game ends on the third bad or once the picks reach the number of tiles. With 12
		// tiles, for example, 2 bads and 10 goods also end it.
		if (badsFound >= maxBads || badsFound + goodsFound >= huntButtons.Length)
		{
			locked = true;
			
			// they won the big one
			if (itemsFound >= itemsToFind)
			{
				decimal bigWinner = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(bigWinAmount);
				// The counter wraps, so 203 found is stored as 3.
				itemsFound %= itemsToFind;
				winnings += bigWinner;
				huntGameUI.GiveBigWin(winnings);
			}
			else
				huntGameUI.ShowResults(winnings);
			
			PlayerPrefs.SetInt("Hunt_ItemsFound", itemsFound);
			
			Invoke("playCollect", 0.5f);
			
			this.huntGameUI.ShowProgress(itemsFound, itemsToFind);
			this.huntGameUI.hideBombLabel();
			
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue += winnings;
		}
	}

	void playCollect()
	{
		SoundManager.PlaySFX(collectSound, false);
	}
	
	public void ShowNextTurnUI()
	{
		this.huntGameUI.HideUI();
	}
	
	public void HideBackgroundGame()
	{
		if (MonoSingleton<GameControlUI>.Instance != null)
		{
			MonoSingleton<GameControlUI>.Instance.SuspendMainGame();
		}
	}
	
	public static decimal sampleGame()
	{
		roller.clear();
		roller.replacement = true;
		roller.addIntRange(0, values.Length-1);
		badsFound = 0;
		winnings = 0;
		
		// Unlike the interactive game there is no tile limit, so this loops until three zero
		// values are drawn. itemsFound here is the shared static counter.
		while(badsFound < HuntManager.maxBads)
		{
			decimal val = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(values[roller.roll(false)]);

			if (val == 0)
			{
				badsFound++;
			}
			else
			{
				winnings += val;
				itemsFound++;	
			}
		}
		
		// they won the big one
		if (itemsFound >= itemsToFind)
		{
			decimal bigWinner = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(bigWinAmount);
			itemsFound %= itemsToFind;
			winnings += bigWinner;
		}
		
		return winnings;
	}
}

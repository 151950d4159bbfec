/*
 * Runs the catch minigame on a 4 by 6 grid. Each tile press spends one of eight moves, draws a
 * credit value through the slot machine, and checks the tile against a hidden rabbit position.
 * Pressing the rabbit's tile catches the rabbit and moves it. Pressing a neighbour startles it,
 * and the next miss then sends it to a new tile. Catches add up across sessions in PlayerPrefs,
 * and having twenty at game end adds a big-win bonus. State lives in static fields shared by the
 * click handler and sampleGame.
 */
using UnityEngine;

public class CatchManager : MonoBehaviour 
{
	static int	rows = 4;
	static int	cols = 6;
	static int	itemsToFind = 20;
	static int 	maxMoves = 8;
	
	public CatchButton[]	catchButtons;
	
	/// <summary>
	/// Pool of base prizes: 24 entries, nine of them zero. Each press draws one entry by index
	/// through roller and passes it through calcMinigameWinnings, and a zero result reveals an
	/// empty tile.
	/// </summary>
	static decimal[]	values = new decimal[] 
	{ 
		0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m,
		0.05m,0.05m,0.05m,0.05m,0.05m,0.05m,
		0.1m,0.1m,0.1m,0.1m,0.1m,
		0.25m,0.25m,
		0.5m,0.7m
	};	

	/// <summary>
	/// Stays set until Start finishes and is set again once the last move is made, so presses
	/// outside a game are blocked.
	/// </summary>
	static bool	locked = true;
	
	static int	movesMade = 0;
	static int	rabbitPosition = 0;
	static bool	rabbitStartled = false;
	static decimal	winnings = 0;
	static int itemsFound = 0;
	private CatchGameUI catchGameUI;
	public AudioClip winSound;
	public AudioClip startledSound;
	public AudioClip BGSound;
	public AudioClip blankSound;
	public AudioClip startupSound;
	public AudioClip normalWinSound;
	public AudioClip collectSound;
	static RandomSet roller = new RandomSet();
	bool firstPressed = true;
	static decimal bigWinAmount = 10m;

	public void Start  () 
	{
		for (int i = 0; i < catchButtons.Length; i++)
		{
			this.catchButtons[i].position = i;
			this.catchButtons[i].ButtonSelected += CatchButtonPressed;
		}
		
		this.catchGameUI = FindObjectOfType(typeof(CatchGameUI)) as CatchGameUI;
		// The stored count is reduced modulo itemsToFind, so a saved 23 shows as 3 of 20.
		itemsFound = PlayerPrefs.GetInt("Catch_ItemsFound") % itemsToFind;

		this.catchGameUI.ShowProgress(itemsFound, itemsToFind);

		roller.clear();
		roller.addIntRange(0, values.Length-1);
		rollRabbitPosition();
		movesMade = 0;
		winnings = 0;
		
		this.catchGameUI.SetScore(winnings);
		
		locked = false;
		
		this.catchGameUI.SetMaxFound(itemsToFind);
		this.catchGameUI.SetMoves(maxMoves);

		this.Invoke("playStartup", 3.4f);
	}

	void playStartup()
	{
		SoundManager.PlaySFX(startupSound, false);
	}

	void playBG()
	{
		SoundManager.PlaySFXLoop(this.gameObject, this.BGSound, true);
	}
	
	static void rollRabbitPosition ()
	{
		// replacement is switched on only for the rabbit roll and switched back off afterwards, so
		// the value draws in CatchButtonPressed always run with it off.
		roller.replacement = true;
		rabbitPosition = roller.roll(false);
		roller.replacement = false;
		rabbitStartled = false;
	}

	static bool isAdjacentToRabbit(int index)
	{
		// Row and column come from the flat index with cols = 6. With the rabbit at 8 (row 1, col
		// 2), index 15 (row 2, col 3) counts as adjacent and index 6 (row 1, col 0) does not. The
		// rabbit's own tile also passes the test.
		int rabbitRow = rabbitPosition/cols;
		int rabbitCol = rabbitPosition%cols;
		int indexRow = index/cols;
		int indexCol = index%cols;

		if (Mathf.Abs(indexCol - rabbitCol) <= 1 && Mathf.Abs(indexRow - rabbitRow) <= 1)
			return true;
		
		return false;
	}
	
	static bool isAdjacentTo(int position, int index)
	{
		int positionRow = position/cols;
		int positionCol = position%cols;
		int indexRow = index/cols;
		int indexCol = index%cols;
		
		if (Mathf.Abs(indexCol - positionCol) <= 1 && Mathf.Abs(indexRow - positionRow) <= 1)
			return true;
		
		return false;
	}
	
	void stirUpAdjacents(int buttonPos)
	{
		foreach (CatchButton b in catchButtons)
		{
			// Neighbours that are already revealed are skipped. The pressed tile itself passes the
			// adjacency test, but it was revealed earlier in the same press.
			if (isAdjacentTo (buttonPos,b.position) && !b.IsRevealed)
			{
				b.stirUp ();
			}
		}
	}

	void CatchButtonPressed(object sender, System.EventArgs e)
	{
		// Presses are ignored while locked and on tiles already revealed, so a move is spent only
		// on a new tile.
		if (locked || (sender as CatchButton).IsRevealed)
		{	
			return;
		}
		
		if (firstPressed)
		{
			catchGameUI.instructionsScreen.SetActive(false);
			firstPressed = false;
		}

		movesMade++;
		
		catchGameUI.SetMoves(maxMoves-movesMade);
		
		int i = 0;
		i = (sender as CatchButton).position;

		// The value is drawn on every press, including the rabbit's tile, so a catch can also pay
		// credits.
		decimal val = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(values[roller.roll(false)]);

		if (val == 0)
		{
			(sender as CatchButton).revealEmpty();
		}
		else
		{
			(sender as CatchButton).revealValue(val);

			winnings += val;
			// The previous total is passed along with the new one, so the score label goes from
			// winnings-val to winnings.
			this.catchGameUI.SetScore(winnings-val, winnings);
		}
		

		if (rabbitPosition == i)
		{
			this.catchGameUI.ShowFoundRabbit();
			(sender as CatchButton).revealRabbit();
			itemsFound++;
			SoundManager.PlaySFX(this.winSound, false);
			this.catchGameUI.ShowProgress(itemsFound, itemsToFind);
			rollRabbitPosition();
		}
		else
		{
			bool sfxPlayed = false;
		
			// A zero draw also shows the bad mark on top of the empty reveal, and it claims the
			// sound slot so the normal win sound is not played as well.
			if (val == 0)
			{
				(sender as CatchButton).revealBad();
				SoundManager.PlaySFX(blankSound, false);
				sfxPlayed = true;
			}
			
			// Startled is checked before adjacency. Once the rabbit is startled, any miss, near or
			// far, moves it, and rollRabbitPosition clears the flag.
			if (rabbitStartled)
			{
				catchGameUI.ShowRabbitRanAway();
				if (!sfxPlayed)
				{
					SoundManager.PlaySFX(normalWinSound, false);
				}
				rollRabbitPosition();
			}
			else if (isAdjacentToRabbit(i))
			{
				catchGameUI.ShowStartledRabbit();
				stirUpAdjacents((sender as CatchButton).position);
				rabbitStartled = true;
				SoundManager.PlaySFX(this.startledSound, false);
			}
			else
			{
				if (!sfxPlayed)
				{
					SoundManager.PlaySFX(normalWinSound, false);
				}
			}
		}

		// After the eighth move the board locks, the bonus is applied, and the catch count is
		// wrapped and saved. For example, 21 catches pay the bonus and store 1.
		if (movesMade >= maxMoves)
		{
			locked = true;
			
			// they won the big one
			if (itemsFound >= itemsToFind)
			{
				decimal bigWinner = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(bigWinAmount);
				
				itemsFound %= itemsToFind;
				winnings += bigWinner;
			}
			
			catchGameUI.ShowResults(winnings);
			NGUITools.SetActive(catchGameUI.progressGroup, true);
			NGUITools.SetActive(catchGameUI.moveCountGroup, false);
			
			PlayerPrefs.SetInt("Catch_ItemsFound", itemsFound);
			
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue += winnings;
			
			Invoke("playCollect", 0.6f);
		}
	}

	void playCollect()
	{
		SoundManager.PlaySFX(collectSound, false);
	}	

	public void ShowNextTurnUI()
	{
		catchGameUI.HideUI();
	}
	
	public void HideBackgroundGame()
	{
		if (MonoSingleton<GameControlUI>.Instance != null)
		{
			MonoSingleton<GameControlUI>.Instance.SuspendMainGame();
		}
	}
	
	/// <summary>
	/// This method uses the same static fields as the interactive game. Calling it resets
	/// movesMade, winnings and the rabbit, and adds to itemsFound. Tile picks come from posRoller
	/// over rows*cols indexes instead of from clicks.
	/// </summary>
	public static decimal sampleGame()
	{
		roller.clear();
		roller.addIntRange(0, values.Length-1);
		
		RandomSet posRoller = new RandomSet();
		posRoller.addIntRange(0, rows*cols-1);

		rollRabbitPosition();
		movesMade = 0;
		winnings = 0;
		
		while(movesMade < CatchManager.maxMoves)
		{
			movesMade++;

			int i = posRoller.roll(false);
			decimal val = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(values[roller.roll(false)]);

			if (val != 0)
			{
				winnings += val;
			}
			
			if (rabbitPosition == i)
			{
				itemsFound++;
				rollRabbitPosition();
			}
			else if (rabbitStartled)
			{
				rollRabbitPosition();
			}
			else if (isAdjacentToRabbit(i))
			{
				rabbitStartled = true;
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

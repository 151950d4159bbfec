/*
 * Presentation layer for the catch minigame. The manager pushes the found/needed progress,
 * remaining moves, score and rabbit notifications here, and at the end asks for the results
 * screen. Notifications and the win window are queued through WindowsManager, while the sorry
 * screen is switched on in place. The instructions screen is shown on Start and hidden by the
 * manager on the first tile press.
 */
using UnityEngine;

public class CatchGameUI : MonoBehaviour 
{
	[SerializeField]
	private GameObject	WinWindow;
	
	[SerializeField]
	private RewardsWindow bigWinReward;
	
	[SerializeField]
	private RewardsWindow winReward;
	
	[SerializeField]
	private GameObject StartledRabbitNotification;
	
	[SerializeField]
	private GameObject RabbitRanAwayNotification;
	
	[SerializeField]
	private GameObject FoundRabbitNotification;
	
	[SerializeField]
	private GameObject	sorryScreen;
	
	[SerializeField]
	public GameObject	instructionsScreen;
	
	[SerializeField]
	private UILabel movesLabel;

	[SerializeField]
	private UILabel progressLabel;
	
	[SerializeField]
	private CountUpLabel scoreLabel;
	
	[SerializeField]
	private UILabel maxCatchesFoundLabel;

	public GameObject progressGroup;
	public GameObject moveCountGroup;

	private void Start() { instructionsScreen.SetActive(true); }		
		
	public void ShowProgress(int itemsFound, int itemsToFind)
	{
		progressLabel.gameObject.SetActive(true);
		progressLabel.text = Localization.Localize("found_minigame") + ": " + itemsFound + " / " + itemsToFind;
	}
	
	public void SetScore(decimal score)
	{
		this.scoreLabel.SetText(score);
	}
	
	public void SetScore(decimal oldScore, decimal score)
	{
		// Both totals go to the count-up label, with the new score first and the previous score
		// second.
		this.scoreLabel.SetText(score, oldScore);
	}
	
	public void SetMoves(int moves)
	{
		movesLabel.text = moves.ToString();
	}
	
	public void SetMaxFound(int max)
	{
		maxCatchesFoundLabel.text = max.ToString();
	}
	
	public void ShowStartledRabbit()
	{
		UnityEngine.Debug.Log("YOU STARTLED RABBIT!");
		WindowsManager.Instance.AddToQueue(StartledRabbitNotification);
	}
	
	public void ShowRabbitRanAway()
	{
		UnityEngine.Debug.Log("RABBIT RAN SOMEWHERE ELSE!");
		WindowsManager.Instance.AddToQueue(RabbitRanAwayNotification);
	}
	
	public void ShowFoundRabbit()
	{
		UnityEngine.Debug.Log("FOUND RABBIT!");
		WindowsManager.Instance.AddToQueue(FoundRabbitNotification);
	}

	public void ShowResults(decimal amount)
	{
		// A total below 1 credit, such as 0.99 or a game that won nothing, gets the sorry screen
		// and no win window.
		if (amount < 1)
		{
			sorryScreen.gameObject.SetActive(true);
			return;
		}
		
		WindowsManager.Instance.AddToQueue(WinWindow);
		winReward.Amount = amount;
	}

	
	public void HideUI()
	{
		WindowsManager.Instance.CloseCurrentWindow();
	}

}

/*
 * Presentation layer for the hunt minigame. It shows progress toward the long-term goal and either
 * queues the win window or shows the sorry screen. It also plays the bad-pick feedback: a flashing
 * bad screen, a camera shake and pain fades. The bad screen hides itself in Update once its timer
 * runs out, or at once through hideBombLabel when the game ends.
 */
using UnityEngine;

public class HuntGameUI : MonoBehaviour 
{
	[SerializeField]
	private GameObject	WinWindow;

	[SerializeField]
	private RewardsWindow winReward;

	[SerializeField]
	private UILabel bigWinLabel;
	
	[SerializeField]
	private UILabel progressLabel;

	[SerializeField]
	private GameObject	sorryScreen;
	
	[SerializeField]
	public GameObject	instructionsScreen;

	[SerializeField]
	private UILabel badLabel;
	
	[SerializeField]
	public GameObject badScreen;

	public shake	cameraShaker;
	public TweenAlpha[] painAlphas;
	private float badScreenTimer = 0f;
	private const float BAD_SCREEN_DURATION = 0.6f; // length of time maxed bombs goes BAD screen will appear
	
	[SerializeField]
	private void Start() { instructionsScreen.SetActive(true); }

	void Update()
	{
		if (badScreenTimer > 0)
		{
			// This is a fixed decrement per frame rather than Time.deltaTime, so the 0.6 duration
			// lasts about 60 frames whatever the frame rate.
			badScreenTimer -= 0.010f; // small to account for potentail lag spikes
			
			if (badScreenTimer <= 0)
			{
				badScreen.gameObject.SetActive(false);
			}
		}
	}
	
	public void SetBad(int bads)
	{
	}
	
	public void ShowProgress(int itemsFound, int itemsToFind)
	{
		progressLabel.gameObject.SetActive(true);
		progressLabel.text = Localization.Localize("found_minigame") + ": " + itemsFound + " / " + itemsToFind;
	}
	
	public void ShowResults(decimal amount)
	{
		if (amount < 1)
		{
			sorryScreen.gameObject.SetActive(true);
			return;
		}
		
		WindowsManager.Instance.AddToQueue(WinWindow);
		winReward.Amount = amount;
	}

	public void GiveBigWin(decimal winAmount)
	{
		// This goes through ShowResults, so a big win still under 1 credit gets the sorry screen,
		// while the big-win label is turned on anyway.
		ShowResults(winAmount);
		NGUITools.SetActive(this.bigWinLabel.gameObject, true);
	}

	public void HideUI()
	{
		WindowsManager.Instance.CloseCurrentWindow();
	}


	// Bad Screen Stuff
	public void showBombLabel()
	{
		badScreenTimer = BAD_SCREEN_DURATION;
		badScreen.gameObject.SetActive(true);
		cameraShaker.Shake();
		showPain();
	}
	
	public void hideBombLabel()
	{
		badScreenTimer = 0f;
		badScreen.gameObject.SetActive(false);
	}
	

	public void showPain()
	{
		for(int i=0; i<painAlphas.Length; i++)
		{
			painAlphas[i].Reset();
			painAlphas[i].enabled = true;
			painAlphas[i].Play(true);		
		}
		
	}
}

using UnityEngine;

/// <summary>
/// The double-up card game window: the last win is at stake, the player picks a colour or a suit, a card is drawn,
/// and the credits move by what the stake became (a miss takes it back, a colour doubles it, a suit quadruples it).
/// While a win is at stake the player may pick again; collecting closes the window.
/// </summary>
public class DoubleUpManager : MonoBehaviour
{
	static readonly string[] suitNames = { "spade", "heart", "club", "diamond" };

	public UILabel stakeLabel;
	public UISprite cardSprite;
	public GameObject redButton;
	public GameObject blackButton;
	public GameObject spadeButton;
	public GameObject heartButton;
	public GameObject clubButton;
	public GameObject diamondButton;
	public GameObject collectButton;

	GameObject[] pickButtons;

	void Awake()
	{
		pickButtons = new[] { redButton, blackButton, spadeButton, heartButton, clubButton, diamondButton };
		int[] choices = { Game.DubZilch.RED, Game.DubZilch.BLACK, Game.DubZilch.SPADE, Game.DubZilch.HEART, Game.DubZilch.CLUB, Game.DubZilch.DIAMOND };
		for (int i = 0; i < pickButtons.Length; i++)
		{
			int choice = choices[i];
			UIEventListener.Get(pickButtons[i]).onClick = go => Pick(choice);
		}
		UIEventListener.Get(collectButton).onClick = go => NGUITools.SetActive(gameObject, false);
	}

	/// <summary>The win is played here, so the machine's double-up button goes.</summary>
	void OnEnable()
	{
		MonoSingleton<GameControlUI>.Instance.ToggleDoubleUpButton(false);
		cardSprite.spriteName = string.Empty;
		ShowStake();
	}

	/// <summary>Draws a card for the choice (a colour or a suit mask of Game.DubZilch) and pays or takes the difference.</summary>
	public void Pick(int choice)
	{
		decimal stake = Game.DubZilch.last_awarded_amount;
		if (stake <= 0)
			return;
		Game.DubZilch.draw(choice);
		SlotsEngine.ChangeCredits(Game.DubZilch.last_awarded_amount - stake);
		cardSprite.spriteName = suitNames[System.Array.IndexOf(new[] { Game.DubZilch.SPADE, Game.DubZilch.HEART, Game.DubZilch.CLUB, Game.DubZilch.DIAMOND }, Game.DubZilch.cardDrawn)];
		ShowStake();
	}

	/// <summary>The amount at stake; the picks show only while there is one.</summary>
	void ShowStake()
	{
		stakeLabel.text = Game.DubZilch.last_awarded_amount.ToString(Game.numberFormatInt);
		foreach (GameObject button in pickButtons)
			NGUITools.SetActive(button, Game.DubZilch.last_awarded_amount > 0);
	}
}

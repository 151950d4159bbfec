/*
 * Shows the player's final place and winnings when a tournament ends with a payout. It also offers
 * either collecting the winnings or spinning the multiplier wheel. Every time the window is
 * enabled, SetUpUI reads the handler's current tournament and total payment. So reopening it after
 * a wheel spin shows the updated multiplied amount. Collect and Continue hand the finished
 * tournament to the handler's clearAndCollect and then close the window.
 */
using UnityEngine;
using TournamentsDataAccess;
using System;

public class TournamentResultsPopUp : MonoBehaviour
{
	public UILabel amountLabel;
	public UILabel placeLabel;
	public Ordinal ordinal;
	public GameObject winGroup;
	public UILabel perkLabel;

	public BYOCTournament byocTournament;			// used for displaying personal results if needed
	
	private decimal payout;
	private decimal fixPayout;

	public GameObject btnIncrease;					// The increase payout button
	public Transform btnCollect;					// The collect button
	private float originalCollectButtonX;			// Cache of the button's x
	private bool firstTime = true;					// Check if this is the first time the window opens

	[SerializeField] private GameObject emergencyEscapeButton = null;

	private decimal currentMultiplier = 1m;

	void OnEnable()
	{
		SetUpUI();
	}

	void SetUpUI()
	{
		// The collect button's designed x is cached only on the first enable. Later enables can
		// move it to 0, and it has to be put back.
		if(firstTime)
		{
			originalCollectButtonX = btnCollect.transform.localPosition.x;
			firstTime = false;
		}

		// Players below the wheel's minimum level get no increase button, so the collect button is
		// centered at x 0.
		if(App.Player.level < MultiplierWheelManager.minLevelValue)
		{
			btnCollect.transform.localPosition = new Vector3(0, btnCollect.transform.localPosition.y, btnCollect.transform.localPosition.z);
			btnIncrease.SetActive(false);
		}
		else
		{
			btnCollect.transform.localPosition = new Vector3(originalCollectButtonX, btnCollect.transform.localPosition.y, btnCollect.transform.localPosition.z);
			btnIncrease.SetActive(true);
		}

		if (UIBYOCTournamentHandler.Instance == null) {
			return;
		}

		byocTournament =  UIBYOCTournamentHandler.Instance.currentTournament;
		
		if(byocTournament == null)
		{
			Debug.LogError("[TournamentResultsPopup (BYOCTournament)] - A tournament just completed while the player is in the game scene, but the currentTournament reference is null.");
			CloseWindow();
			return;
		}
		
		int pos					= byocTournament.getPlayerPlace();
		placeLabel.text 		= pos.ToString();
		ordinal.SetOrdinalString(pos);
		
		// TotalTournamentPayment already includes the handler's multipliers, so this amount
		// matches what clearAndCollect will pay.
		payout					= UIBYOCTournamentHandler.Instance.TotalTournamentPayment;
		amountLabel.text 		= payout.ToString("#,##0");

		NGUITools.SetActive(winGroup, payout > 0);
		NGUITools.SetActive(emergencyEscapeButton, payout <= 0);

		decimal perkAmount = TotalWinningsMultiplier;
		// The multiplier is truncated, not rounded, to three decimals. For example, 2.34567
		// becomes 2.345. The label only appears when the multiplier exceeds 1.
		perkLabel.text 							= string.Format(Localization.Localize("include_x_tournament_wins", "Includes {0}X Tournament Winnings"), ((System.Math.Truncate(perkAmount  * 1000m) / 1000m).ToString("##,##0.###")));
		NGUITools.SetActive(perkLabel.gameObject, perkAmount > 1.0m);
	}

	private void Increase()
	{
		// The window closes before the wheel opens. After the spin the handler re-enables this
		// popup, which runs SetUpUI again with the new multiplier.
		CloseWindow();
		UIBYOCTournamentHandler.Instance.ShowMultiplierWheel();
	}

	private decimal TotalWinningsMultiplier
	{
		get
		{
			return UIBYOCTournamentHandler.Instance.TotalMultiplier;
		}
	}

	public void SetAmount(decimal amount)
	{ 
		fixPayout = amount;
	}

	public void AddMultiplier(decimal amount)
	{
		currentMultiplier *= amount;
	}

	private void Collect()
	{
		// Without a handler the method returns early and the window stays open.
		if (UIBYOCTournamentHandler.Instance == null) {
			return;
		}

		UIBYOCTournamentHandler.Instance.clearAndCollect();
		currentMultiplier = 1m;
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.collectWinSound);
		CloseWindow();
	}

	private void Continue()
	{
		if (UIBYOCTournamentHandler.Instance == null) {
			return;
		}

		UIBYOCTournamentHandler.Instance.clearAndCollect();
		CloseWindow();
	}

	private void CloseWindow()
	{
		NGUITools.SetActive(gameObject, false);
	}

}

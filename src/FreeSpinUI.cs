using UnityEngine;

/// <summary>
/// The free spins' display: the window that announces them, the spins left and the free-spin winnings, the 2x
/// and 3x labels, and the prize choices some machines offer. It tells OnFreeSpinsStart and OnFreeSpinsEnd.
/// </summary>
public class FreeSpinUI : MonoSingleton<FreeSpinUI>
{
	public GameObject spin2xLabel;
	public GameObject spin3xLabel;
	public GameObject freeSpinWindow;
	public GameObject freeSpinDisplay;
	public UILabel spinsRemainingLabel;
	public UILabel winningsLabel;
	public GameObject choosePrize;
	public GameObject birthdayPartyChoice;
	public bool hasPrizeSelection;
	public bool isChoosingPrize;
	decimal winnings;

	public void Spin2xLabelSetActive(bool active)
	{
		NGUITools.SetActive(spin2xLabel, active);
	}

	public void Spin3xLabelSetActive(bool active)
	{
		NGUITools.SetActive(spin3xLabel, active);
	}

	/// <summary>Announces the free spins just won, and shows the spins left.</summary>
	public void ShowFreeSpinWindow()
	{
		winnings = 0;
		winningsLabel.text = "0";
		NGUITools.SetActive(freeSpinWindow, true);
		NGUITools.SetActive(freeSpinDisplay, true);
		UpdateFreeSpinsRemaining();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFreeSpinsStart");
	}

	public void UpdateFreeSpinsRemaining()
	{
		spinsRemainingLabel.text = SlotsEngine.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString();
	}

	/// <summary>Adds the free spin's win to the free-spin winnings shown.</summary>
	public void UpdateFreeSpinsText()
	{
		winnings += SlotsEngine.Instance.machine.finalCreditPayout;
		winningsLabel.text = winnings.ToString("n0");
	}

	public void EndFreeSpin()
	{
		NGUITools.SetActive(freeSpinWindow, false);
		NGUITools.SetActive(freeSpinDisplay, false);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFreeSpinsEnd");
	}

	/// <summary>Offers the prize choice; the player's pick (PrizeChosen) ends it.</summary>
	public void ShowChoosePrize()
	{
		isChoosingPrize = true;
		NGUITools.SetActive(choosePrize, true);
	}

	public void PrizeChosen()
	{
		isChoosingPrize = false;
		NGUITools.SetActive(choosePrize, false);
	}

	/// <summary>Offers the birthday party's choice; it ends when the choice closes.</summary>
	public void ShowBirthdayPartyChoice()
	{
		NGUITools.SetActive(birthdayPartyChoice, true);
	}
}

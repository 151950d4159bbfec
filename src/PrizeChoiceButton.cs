using UnityEngine;

/// <summary>
/// One choice of a prize selection of the free-spin display: on the chicken machine it picks the prize behind it, on
/// the birthday party machine it chooses the free spins; either way the selection closes.
/// </summary>
public class PrizeChoiceButton : MonoBehaviour
{
	public int choice;

	void OnClick()
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		FreeSpinUI freeSpins = MonoSingleton<FreeSpinUI>.Instance;
		BirthdaySlotMachine birthday = machine as BirthdaySlotMachine;
		ChickenSlotMachine chicken = machine as ChickenSlotMachine;
		if (birthday != null && freeSpins.birthdayPartyChoice.activeSelf)
		{
			birthday.ChooseFreeSpins(choice);
			NGUITools.SetActive(freeSpins.birthdayPartyChoice, false);
		}
		else if (freeSpins.isChoosingPrize)
		{
			if (chicken != null)
				chicken.ChoosePrize(choice);
			freeSpins.PrizeChosen();
		}
	}
}

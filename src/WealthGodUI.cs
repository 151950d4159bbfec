using UnityEngine;

/// <summary>
/// The Spin Panel UI in Wealth God. 
/// </summary>
public class WealthGodUI : MonoBehaviour
{
	public GameObject normalFreeSpinUI; // Normal spin panel UI
	
	public UILabel spinsLeft; // Spins left will be updated 
	public UILabel totalWinAmount; // The win amount by a single spin
	
	// This will increment according to the current credit multiplier (+mult)
	// Appear mean acquired, glow when it get activated.
	public GameObject[] bonusesGained, bonusGlows; 

	public int[] multiplierValues;

	// Console Messages					
	public GameObject[] multipliers;
	public GameObject[] multiplierGlows;
	public GameObject[] multDisabled; //x2 has special "disable state" when there have not occurred the spin yet.
	public GameObject[] multUsed; // after occurring the multiplier, it turn off and powered on again when new "x2" activate.

	public LightEffects lights;
	public GameObject backgroundLightEffect; // leaving the effect behind until when it hasn't dim yet.

	private int maxMult;
	private decimal prevCreditWinningsMult;
	private decimal creditWinningsMult;
	private WealthGodSlotMachine wealthGodMachine;
	
	private int bonusSpins;
	
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		wealthGodMachine = SlotsEngine.Instance.machine as WealthGodSlotMachine;

	}
	
	private void OnEnable()
	{
		// disable normal spin's points bar
		normalFreeSpinUI.SetActive(false);
		// Zeroing prev makes the first update after enabling never count as a multiplier change.
		prevCreditWinningsMult = creditWinningsMult = bonusSpins = 0;
		stopLightShow();
		updateDisplay(); 
	}

	private void OnDisable()
	{
		normalFreeSpinUI.SetActive(true);
	}

	void updateDisplay()
	{
		spinsLeft.text = wealthGodMachine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString();
		totalWinAmount.text = wealthGodMachine.totalFreespinPayout.ToString(Game.numberFormatInt);

		maxMult = wealthGodMachine.freespinMaxMult;

		prevCreditWinningsMult = creditWinningsMult;
		creditWinningsMult = SlotsEngine.Instance.machine.creditWinningsMult;

		// Lights play only when the multiplier changed since the last update and the previous
		// value was non-zero.
		if (prevCreditWinningsMult != creditWinningsMult && prevCreditWinningsMult != 0)
			doLightShow();
		else
			stopLightShow();

		// Check which multipliers apply people have gained.
		int count = multiplierGlows.Length;
		// multiplierValues, multipliers, multDisabled and multUsed must be at least as long as
		// multiplierGlows. The last two may hold null entries.
		for (int i = 0; i < count; i++)
		{
			// Determine the current multiplier glow
			if ((int)creditWinningsMult == multiplierValues[i])
			{
					multiplierGlows[i].SetActive(true);
			}
			else
			{
					multiplierGlows[i].SetActive(false);
			}


			// Determine if multiplier is too high
			if (multiplierValues[i] > maxMult)
			{
				// Disable the graphics and particle effects
				multipliers[i].SetActive(false);

				if (multDisabled[i] != null)
					multDisabled[i].SetActive(true);
			}
			else
			{
				multipliers[i].SetActive(true);
				if (multDisabled[i] != null) 
					multDisabled[i].SetActive(false);
			}
			
			// This runs after the max check, so a multiplier below the current one stays hidden
			// even when it is within the max.
			if (multiplierValues[i] < (int)creditWinningsMult)
			{
				multipliers[i].SetActive(false);
				if (multUsed[i] != null)
					multUsed[i].SetActive(true);
			}
			else
			{
				if (multUsed[i] != null) 
					multUsed[i].SetActive(false);
			}

			
		}

		// Determine if we should light up individual orbs
		if (creditWinningsMult >= maxMult)
		{
			count = bonusGlows.Length;
			for (int i = 0; i < count; i++)
			{
				bonusGlows[i].SetActive(true);
			}
		}
		else
		{
			count = bonusGlows.Length;
			for (int i = 0; i < count; i++)
			{
				// Color the bonus if it has been gained
				bonusesGained[i].SetActive(i < bonusSpins);
				
				// Determine if bonus has been gained or not
				if (i < bonusSpins)
				{
					bonusGlows[i].SetActive(true);
				} else
				{
					bonusGlows[i].SetActive(false);
				}
			}
		}
	}

	private void OnSpinStarted()
	{
		// Cycles 1 to 5. Starting from 0, successive spins give 1, 2, 3, 4, 5, 1, and so on.
		bonusSpins = bonusSpins % 5 + 1;
		updateDisplay();
	}
	
	private void OnSpinEnded()
	{
		updateDisplay();
	}

	private void doLightShow()
	{
		// set all lights on, then play the idle animation
		backgroundLightEffect.SetActive(true);
		lights.SetAllLights(true);
		lights.Idle1();
	}

	private void stopLightShow()
	{
		lights.ForceStopAllAnimations();
		lights.SetAllLights(false);
	}

}

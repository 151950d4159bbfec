using UnityEngine;
using System.Collections.Generic;

public class RewardsWindow : MonoBehaviour 
{
	/// <summary>
	/// -1 means unset; ShowResults assigns Amount after queueing the window.
	/// </summary>
	public decimal	Amount = -1m;

	[SerializeField]
	private HuntGameUI gameUI;

	[SerializeField]
	private GeneralCoinStackManager coinStack;

	[SerializeField]
	private CountUpLabel amountLabel;

	private void OnEnable()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Amount", Amount);
		// Event name is the spin-type event plus the level name, tracked together with the amount.
		string eventString = (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN ? Events.FREE_SPIN_WIN : Events.MINIGAME_WIN) + " " + LevelManager.CurrentLevel.levelName;
		App.Tracker.track(eventString, parameters);

		amountLabel.SetText(Amount);
		coinStack.PlayStackAnimation(Amount);
		coinStack.CancelAutoCashOut(); // Hack to stop a bug... For some reason, explicitly collecting here reduces the likelyhood that the auto cashout coroutine collects.	
		
	}
	
	private void OnDisable()
	{
		// Stacks are cleared on disable so the next opening starts empty.
		coinStack.ClearStacks();
	}

}

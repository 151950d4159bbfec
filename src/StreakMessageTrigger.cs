using UnityEngine;

/// <summary>
/// Shows the respin streak message of the machine: the casino's when its winning streak begins (with the burst on
/// the last reel, which turns wild), the pits' while a lit row's respins go on, the fruit's when the bonus symbols
/// pay. It hides when the respins are over, or when the next spin that is no respin starts.
/// </summary>
public class StreakMessageTrigger : MonoBehaviour
{
	public RespinStreakMessage message;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinEnded");
	}

	static SlotMachine Machine
	{
		get { return SlotsEngine.Instance.machine; }
	}

	void OnSpinStarted()
	{
		if (Machine.spinType != SlotMachine.SpinType.RESPIN)
			message.Hide();
	}

	void OnSpinEnded()
	{
		bool respinsBegin = Machine.spinType != SlotMachine.SpinType.RESPIN && Machine.NextToken() == SlotMachine.SpinType.RESPIN;
		bool respinsEnd = Machine.spinType == SlotMachine.SpinType.RESPIN && Machine.NextToken() != SlotMachine.SpinType.RESPIN;
		switch (Machine.type)
		{
			case SlotMachine.MachineType.Casino:
				if (respinsBegin)
				{
					message.Show();
					message.SetCasinoMessage();
					message.PlayIntialLockedParticle();
					for (int row = 0; row < Machine.numberOfRows; row++)
						ReelsManager.Instance.SwapSymbol(Machine.numberOfReels - 1, row, SlotMachine.SYMBOL_WILD, true);
				}
				break;
			case SlotMachine.MachineType.Pits:
				if (respinsBegin)
				{
					message.Show();
					message.SetPitsMessage();
				}
				break;
			case SlotMachine.MachineType.TheFruit:
				if (Machine.minigameHitCreditValue > 0)
				{
					message.Show();
					message.SetFruitMessage();
				}
				break;
		}
		if (respinsEnd)
			message.Hide();
	}
}

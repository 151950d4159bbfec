using UnityEngine;

/// <summary>
/// Shows a machine's free-spin panel (the golden dragon's orbs, the wealth god's multipliers) from the end of the
/// spin that wins the free spins to the end of the last of them.
/// </summary>
public class FreeSpinsPanel : MonoBehaviour
{
	public GameObject panel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinEnded");
	}

	void OnSpinEnded()
	{
		NGUITools.SetActive(panel, SlotsEngine.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN) > 0);
	}
}

/*
 * Writes the machine's level price into a label, and only on FullUpdate.
 */
using UnityEngine;
using Com.Scheduler;

public class MachinePrice : MachineDisplay
{
	[SerializeField] private UILabel priceLabel;
	[SerializeField] private float hideDecimalsInPriceIfAbove = 1f;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (UpdateCondition.FullUpdate == condition)
		{
			// Falls back to a UILabel on the same object when none is assigned.
			if (null == this.priceLabel) this.priceLabel = this.GetComponent<UILabel>();

			LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
			float levelPrice = levelDef.price;

			// Prices below the threshold keep two decimals, for example "0.99". Higher prices are
			// rounded and grouped in the current culture, for example 1500 becomes "1,500".
			if (levelPrice < hideDecimalsInPriceIfAbove) this.priceLabel.text = levelPrice.ToString("0.00");
			else this.priceLabel.text = levelPrice.ToString("n0");
		}
	}
}

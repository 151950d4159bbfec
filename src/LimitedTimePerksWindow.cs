using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Rebuilds the perk list each time it opens: active timed sales first, then available sales that
/// are not active.
/// </summary>
public class LimitedTimePerksWindow : MonoBehaviour
{
	[SerializeField]
	private LimitedTimePerksDisplay LTPPrefab;
	[SerializeField]
	private UIGrid gridContiner;
	
	List<LimitedTimePerksDisplay> displays = new List<LimitedTimePerksDisplay>();


	private void OnEnable()
	{

		// Destroys the previous rows back to front so the removals keep the remaining indices
		// valid.
		for (int i = displays.Count - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(displays[i].gameObject);
			displays.Remove(displays[i]);
		}
		///first we add the timed sales that are active

		///first the sale types in an active timed sale
		TimedSale[] sales = DefaultHandler<TimedSalesHandler>.Instance.GetAllActiveTimedSales();
		for (int i = 0; i < sales.Length; i++)
		{
			// VIP perks are skipped while the high roller feature is off.
			if (sales[i].isVipPerk && !HighRollerManager.isEnabled)
			{
				continue;
			}
			addLTODisplayObject();
            // isActive must be set before currentPerk, because assigning currentPerk reads it when
            // pulling the title.
            displays[displays.Count - 1].isActive = true; //do this before retrievesaletype, so the title can be correctly pulled from the localizations.
            displays[displays.Count - 1].currentPerk = sales[i];
		}
		
		///then the sale types which are not in an active timed sales
		SaleType[] saleTypeList = DefaultHandler<TimedSalesHandler>.Instance.GetAllNonActiveAvailableSales(SalesHandler.GameTimeSales);
		
		//if there are any sales active add them as a packagemanager item
		for (int i = 0; i < saleTypeList.Length; i++)
		{
			addLTODisplayObject();
			displays[displays.Count-1].currentPerk = null;
			displays[displays.Count-1].isActive = false;
			displays[displays.Count-1].nonActiveSaleType = saleTypeList[i];
            displays[displays.Count - 1].isNonVipDuplicate = true;
		}

		foreach (LimitedTimePerksDisplay display in displays)
		{
			display.refresh();
		}

		// Tells the grid to lay out the newly added rows.
		gridContiner.repositionNow = true;
	}

	private void addLTODisplayObject()
	{
		LimitedTimePerksDisplay display = NGUITools.AddChild(gridContiner.gameObject, LTPPrefab.gameObject).GetComponent<LimitedTimePerksDisplay>();
		displays.Add(display);
		// Each row is a new instance, so the handler is attached once per row.
		UIEventListener.Get(display.saleButton).onClick += OnExtendLTOClick;
	}

	private void OnExtendLTOClick(GameObject sender)
	{
		LimitedTimePerksDisplay display = sender.GetComponentInParent<LimitedTimePerksDisplay>();
		if (display == null)
		{
			return;
		}

		display.ExtendTiming();
		// Closes the perks window after extending a perk.
		NGUITools.SetActive(gameObject, false);
	}
}

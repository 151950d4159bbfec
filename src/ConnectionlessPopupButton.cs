/*
 * Opens the popup chosen by the serialized windowType when clicked, either through
 * ConnectionlessPopupManager's priority queue or by activating the window directly, depending on
 * queueTheWindow.
 */
using UnityEngine;

public class ConnectionlessPopupButton : MonoBehaviour
{
	[SerializeField]
	private ConnectionlessWindowType windowType;
	[SerializeField]
	private bool queueTheWindow = true;

	void OnClick()
	{
		DetermineTypeAndOpen();
	}
	
	private void DetermineTypeAndOpen()
	{
		// Each enum value maps to one window component type; MoreGamesWindow only logs an error,
		// and values not listed do nothing.
		switch(windowType)
		{
		case ConnectionlessWindowType.MoreGamesWindow:
			D.LogClientError(windowType + " not supported");
			break;
		case ConnectionlessWindowType.WatchVideosPopupStandalone:
			DoPopup<WatchVideosPopupStandalone>();
			break;
		case ConnectionlessWindowType.SettingsWindow:
			DoPopup<SettingsWindow>();
			break;
		case ConnectionlessWindowType.DailyGoals:
			DoPopup<DailyGoalsWindow>();
			break;
		case ConnectionlessWindowType.DoubleUp:
			DoPopup<DoubleUpManager>();
			break;
		case ConnectionlessWindowType.DailyTresure:
			DoPopup<DailyTreasureWindow>();
			break;
		case ConnectionlessWindowType.SecretGift:
			DoPopup<SecretGiftWindow>();
			break;
		case ConnectionlessWindowType.LimitedTimePerks:
			DoPopup<LimitedTimePerksWindow>();
			break;
		case ConnectionlessWindowType.BonusCollect:
			// BonusCollect opens the login popup or the bonus wheel depending on
			// App.Config.bonusCollectType; any other collect type opens nothing.
			if (App.Config.bonusCollectType == ApplicationConfig.BonusCollectType.Login)
			{
				DoPopup<LoginBonusPopup>();
			}
			else if (App.Config.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
			{
				DoPopup<BonusWheelWindow>();
			}
			break;
		case ConnectionlessWindowType.BonusPerkInfo:
			DoPopup<BonusPerkInfoWindow>();
			break;
		case ConnectionlessWindowType.JackpotTooltip:
			DoPopup<ProgressiveJackpotTooltip>();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// T is the window's component type; in either branch the manager loads its prefab on first
	/// use.
	/// </summary>
	private void DoPopup<T>() where T : Component
	{
		// Queued windows go through the manager's priority order. The direct path bypasses it and
		// assumes GetWindow finds a window, since window is not null-checked.
		if (queueTheWindow)
		{
			ConnectionlessPopupManager.EnableWindow<T>();
		}
		else
		{
			Component window = ConnectionlessPopupManager.GetWindow<T>();
			NGUITools.SetActive(window.gameObject, true);
		}
	}
}

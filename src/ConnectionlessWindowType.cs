/// <summary>The windows a ConnectionlessPopupButton can open.</summary>
public enum ConnectionlessWindowType
{
	MoreGamesWindow,
	WatchVideosPopupStandalone,
	SettingsWindow,
	DailyGoals,
	DoubleUp,
	DailyTresure,
	SecretGift,
	LimitedTimePerks,
	BonusCollect,
	BonusPerkInfo,
	JackpotTooltip
}

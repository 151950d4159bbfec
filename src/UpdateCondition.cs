/// <summary>Why a machine's lobby display is being updated.</summary>
public enum UpdateCondition
{
	OnFirstCreated,
	FullUpdate,
	OnServerUpdated,
	OnDownloaded,
	LTOPurchased,
	OnClickedLocked,
	OnClickedUnlocked,
	OnOtherClicked
}

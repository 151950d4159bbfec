/// <summary>Switches the UI between its saved layouts; the current one is shared.</summary>
public class UISavedLayoutsManager : MonoSingleton<UISavedLayoutsManager>
{
	public static UISavedLayoutType currentLayoutType;
}

/// <summary>The screen layouts the UI is saved for.</summary>
public enum UISavedLayoutType
{
	Landscape,
	Portrait
}

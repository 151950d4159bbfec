/// <summary>The tutorial windows, queued by type. This game ships no tutorial windows, so a queued one never shows.</summary>
public class UITutorialManager : MonoSingleton<UITutorialManager>
{
	public enum E_TYPE
	{
		MAXBET
	}

	public void QueWindow(E_TYPE type)
	{
	}
}

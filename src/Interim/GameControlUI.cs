// Interim: the member of GameControlUI (GameControlUI.cs, the lobby issue) that the login bonus calls, until that file builds; this file goes then.
public class GameControlUI : MonoSingleton<GameControlUI>
{
	public void HideMainMenuUI()
	{
	}
}

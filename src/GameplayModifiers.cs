using System.Collections;

/// <summary>Gameplay modifiers: the server's last sync names the active ones ("modifiers").</summary>
public class GameplayModifiers : MonoSingletonSelfGenerating<GameplayModifiers>
{
	public bool IsModifierActive(string modifier)
	{
		object active;
		return App.ServerSettings.TryGetValue("modifiers", out active) && active is IList && ((IList)active).Contains(modifier);
	}
}

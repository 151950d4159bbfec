using UnityEngine;

/// <summary>The game-of-the-week offer: whether it is on, and whether it must be shown as the current sale.</summary>
public class GameOfTheWeek : MonoSingletonSelfGenerating<GameOfTheWeek>
{
	public bool isAvailable;
	public bool isAvailableAndMustShow;
}

using UnityEngine;

/// <summary>The level-up effect shown on the experience bar instead of a window.</summary>
public class LevelupFrictionless : MonoBehaviour
{
	public void TurnOn()
	{
		NGUITools.SetActive(gameObject, true);
	}
}

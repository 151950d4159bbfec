using UnityEngine;

/// <summary>The level-up window.</summary>
public class LevelupPopup : MonoBehaviour
{
}

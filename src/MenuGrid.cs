using UnityEngine;

/// <summary>The lobby's grid of machines in the games that have no carousel.</summary>
public class MenuGrid : MonoBehaviour
{
}

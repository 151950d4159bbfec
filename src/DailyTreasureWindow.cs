using UnityEngine;

/// <summary>The daily treasure window.</summary>
public class DailyTreasureWindow : MonoBehaviour
{
}

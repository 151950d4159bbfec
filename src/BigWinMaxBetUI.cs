using UnityEngine;

/// <summary>The big win window's version for a win at the highest bet.</summary>
public class BigWinMaxBetUI : MonoBehaviour
{
}

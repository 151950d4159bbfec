using UnityEngine;

/// <summary>The tooltip explaining the progressive jackpot.</summary>
public class ProgressiveJackpotTooltip : MonoBehaviour
{
}

using UnityEngine;

/// <summary>The stacks of coins a win piles up in a machine.</summary>
public class GeneralCoinStackManager : MonoBehaviour
{
}

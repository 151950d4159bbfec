using UnityEngine;

/// <summary>The window where the player picks the machine to play their bonus spins on.</summary>
public class BonusSpinsChooseMachine : MonoBehaviour
{
}

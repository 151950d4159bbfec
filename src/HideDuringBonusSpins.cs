using UnityEngine;

/// <summary>Marks an object that is hidden while bonus spins are played.</summary>
public class HideDuringBonusSpins : MonoBehaviour
{
}

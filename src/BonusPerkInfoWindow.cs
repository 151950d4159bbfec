using UnityEngine;

/// <summary>The window telling what the bonus perks give.</summary>
public class BonusPerkInfoWindow : MonoBehaviour
{
}

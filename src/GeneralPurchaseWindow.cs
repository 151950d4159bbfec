using UnityEngine;

/// <summary>The store's window for buying credits.</summary>
public class GeneralPurchaseWindow : MonoBehaviour
{
}

using UnityEngine;

/// <summary>The secret gift window.</summary>
public class SecretGiftWindow : MonoBehaviour
{
}

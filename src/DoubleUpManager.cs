using UnityEngine;

/// <summary>The double-up card game window.</summary>
public class DoubleUpManager : MonoBehaviour
{
}

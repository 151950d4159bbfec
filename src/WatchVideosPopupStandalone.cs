using UnityEngine;

/// <summary>The window offering credits for watching video ads.</summary>
public class WatchVideosPopupStandalone : MonoBehaviour
{
}

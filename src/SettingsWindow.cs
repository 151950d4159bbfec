using UnityEngine;

/// <summary>The settings window, a window of the window queue (its prefab is prefabs/MonolithWindows/SettingsWindow_&lt;game&gt;).</summary>
public class SettingsWindow : MonoBehaviour
{
}

using UnityEngine;

public class MachineTransitionTweenManager : MonoSingleton<MachineTransitionTweenManager>
{
    // In the inspector, we can assign this object to tween to, so it would probably be best thought of as "OtherPoint" from BigWinTransitionManager :(
    [SerializeField]
    public Transform TweenTo = null;

    /// <summary>
    /// This returns null-reference errors until a machine has been clicked, because ClickedDisplay
    /// is only set on a successful launch.
    /// </summary>
    public Transform GetPushAwayPoint()
    {
        // The clicked display object is the machine button for the overlay machine that is being tweened into.
        // That machine should always be in the center of the screen - so push the other machines away from that position.
        return MonoSingleton<MachineStateManager>.Instance.ClickedDisplay.transform;
    }
}

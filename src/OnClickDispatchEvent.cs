/*
 * Sends eventName from this object when it is clicked, as a local event or, with local unchecked,
 * as a global one.
 */
using UnityEngine;
using Com.EpixCode.Util.Events;

public class OnClickDispatchEvent : MonoBehaviour {

    [SerializeField]
    private string eventName;
    [SerializeField]
    private bool local = true;

    private void OnClick()
    {
        if (local)
            EventExtension.DispatchEvent(gameObject, eventName); 
        else
            EventExtension.DispatchGlobalEvent(gameObject, eventName);
    }
}

using UnityEngine;
/// <summary>
/// Mini game button posts the OnMiniGameComplete notification when clicked.
/// Usage: 
///   *Attach as a component to the UIButton.
/// </summary>
public class MiniGameButtonCollect : MonoBehaviour 
{	
	public void OnClick()
	{
		PostMiniGameComplete ();
	}
	
	void PostMiniGameComplete()
	{
		// Posts OnMiniGameComplete through the default NotificationCenter with this button as
		// sender.
		NotificationCenter.DefaultCenter.PostNotification (this, "OnMiniGameComplete");
	}
}

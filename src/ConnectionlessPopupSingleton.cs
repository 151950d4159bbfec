using UnityEngine;

/// <summary>A window there is one of: Instance is the popup manager's window of that type, loaded on first use.</summary>
public class ConnectionlessPopupSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get { return ConnectionlessPopupManager.GetWindow<T>(); }
	}
}

using UnityEngine;

/// <summary>A window of the popup manager that is reached as a singleton: Instance loads it the first time.</summary>
public class ConnectionlessPopupSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get { return ConnectionlessPopupManager.GetWindow<T>(); }
	}
}

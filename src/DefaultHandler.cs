using UnityEngine;

/// <summary>A handler singleton made on first use, which runs its AwakeLogic once.</summary>
public class DefaultHandler<T> : MonoBehaviour where T : DefaultHandler<T>
{
	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = (T)FindObjectOfType(typeof(T));
				if (_Instance == null)
					_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				_Instance.AwakeLogic();
			}
			return _Instance;
		}
	}

	protected virtual void AwakeLogic()
	{
	}
}

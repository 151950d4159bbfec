/*
 * Instance finds a T in the scene or, when there is none, makes a GameObject named after T and
 * adds one to it.
 */
using UnityEngine;

public class MonoSingletonSelfGenerating<T> : MonoBehaviour where T : MonoSingletonSelfGenerating<T>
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
				{
					_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _Instance;
		}
	}
}

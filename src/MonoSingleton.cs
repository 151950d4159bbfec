/*
 * Instance finds a T in the scene on demand and searches again while none is cached or the cached
 * one was destroyed.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = (T)FindObjectOfType(typeof(T));
			}
			return _Instance;
		}
	}
}

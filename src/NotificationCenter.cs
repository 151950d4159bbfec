/*
 * Observers are listed per notification name, matched by reference so that each appears once per
 * name. PostNotification calls each observer's matching method through Deliver, which takes it
 * from FindMethod and its per-type cache and starts a returned IEnumerator as a coroutine.
 * DefaultCenter is one shared center made on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Name-based broadcast: each observer's method named after the notification is called, at any
/// access level, with the Notification (one parameter) or with nothing (no parameters).
/// </summary>
public class NotificationCenter
{
	private static NotificationCenter defaultCenter;

	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
			{
				defaultCenter = new NotificationCenter();
			}
			return defaultCenter;
		}
	}

	/// <summary>
	/// The key is the observer's concrete type plus the name; a null result is cached too, so a
	/// type without the method is not searched again.
	/// </summary>
	private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

	private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		if ((object)observer == null || string.IsNullOrEmpty(name))
		{
			return;
		}
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
		{
			list = new List<Component>();
			observers[name] = list;
		}
		if (IndexOf(list, observer) < 0)
		{
			list.Add(observer);
		}
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> list;
		if (name == null || !observers.TryGetValue(name, out list))
		{
			return;
		}
		int index = IndexOf(list, observer);
		if (index >= 0)
		{
			list.RemoveAt(index);
		}
	}

	public void PostNotification(Component sender, string name)
	{
		PostNotification(sender, name, null);
	}

	public void PostNotification(Component sender, string name, Hashtable data)
	{
		List<Component> list;
		if (name == null || !observers.TryGetValue(name, out list) || list.Count == 0)
		{
			return;
		}
		Notification notification = new Notification(sender, name, data);
		// The copy lets observers add or remove during a post: one removed meanwhile is skipped by
		// the check below, and one added is called from the next post on.
		foreach (Component observer in list.ToArray())
		{
			int index = IndexOf(list, observer);
			if (index < 0)
			{
				continue;
			}
			// Unity's == counts a destroyed component as null, so it is removed here instead of
			// being called.
			if (observer == null)
			{
				list.RemoveAt(index);
				continue;
			}
			Deliver(observer, notification);
		}
	}

	private static int IndexOf(List<Component> list, Component observer)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (ReferenceEquals(list[i], observer))
			{
				return i;
			}
		}
		return -1;
	}

	private static void Deliver(Component observer, Notification notification)
	{
		MethodInfo method = FindMethod(observer.GetType(), notification.name);
		if (method == null)
		{
			return;
		}
		object result;
		try
		{
			result = method.Invoke(observer, method.GetParameters().Length == 1 ? new object[] { notification } : null);
		}
		catch (TargetInvocationException e)
		{
			// The observer's own exception arrives wrapped; it is logged, and the other observers
			// still get the notification.
			Debug.LogException(e.InnerException ?? e);
			return;
		}
		IEnumerator routine = result as IEnumerator;
		MonoBehaviour behaviour = observer as MonoBehaviour;
		// A returned IEnumerator runs only on a MonoBehaviour; from any other Component it is
		// dropped unrun.
		if (routine != null && behaviour != null)
		{
			try
			{
				behaviour.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	private static MethodInfo FindMethod(Type type, string name)
	{
		MethodInfo found;
		if (methodCache.TryGetValue((type, name), out found))
		{
			return found;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// Methods are read type by type up the base chain, because GetMethods does not return a
		// base class's private methods; the first type with a match wins, so a derived
		// parameterless method beats a base one-parameter one.
		for (Type t = type; t != null && found == null; t = t.BaseType)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != name || m.IsGenericMethodDefinition)
				{
					continue;
				}
				ParameterInfo[] parameters = m.GetParameters();
				// A parameter of type Notification or object passes this test, and within one type
				// it is preferred to a parameterless overload.
				if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(Notification)))
				{
					found = m;
					break;
				}
				if (parameters.Length == 0 && none == null)
				{
					none = m;
				}
			}
			if (found == null)
			{
				found = none;
			}
		}
		methodCache[(type, name)] = found;
		return found;
	}
}

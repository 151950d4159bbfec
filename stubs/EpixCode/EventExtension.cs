// Stands in for the EpixCode events library (EventExtension: local and global event listeners).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local listeners are kept per dispatching GameObject and event name, global ones per event name.
/// Listeners run by priority, highest first, then in the order they were added. A listener whose
/// owner is a destroyed Unity object is dropped; one removed during a dispatch is not called.
/// </summary>
public static class EventExtension
{
	private class Listener
	{
		public object owner;
		public Action<IEventObject> callback;
		public int priority;
	}

	private class EventObject : IEventObject
	{
		public string EventName { get; set; }
		public GameObject Target { get; set; }
	}

	private static readonly Dictionary<GameObject, Dictionary<string, List<Listener>>> local = new Dictionary<GameObject, Dictionary<string, List<Listener>>>(ReferenceEqualityComparer.Instance);
	private static readonly Dictionary<string, List<Listener>> global = new Dictionary<string, List<Listener>>();

	public static void AddEventListener(this object listener, string eventName, GameObject target, Action<IEventObject> callback, int priority = 0)
	{
		if ((object)target == null || eventName == null || callback == null)
		{
			return;
		}
		Dictionary<string, List<Listener>> byName;
		if (!local.TryGetValue(target, out byName))
		{
			byName = new Dictionary<string, List<Listener>>();
			local[target] = byName;
		}
		Add(byName, eventName, listener, callback, priority);
	}

	public static void AddEventListener(this GameObject target, string eventName, Action<IEventObject> callback)
	{
		AddEventListener(null, eventName, target, callback, 0);
	}

	public static void RemoveEventListener(this object listener, string eventName, GameObject target, Action<IEventObject> callback)
	{
		Dictionary<string, List<Listener>> byName;
		if ((object)target != null && local.TryGetValue(target, out byName))
		{
			Remove(byName, eventName, listener, callback);
		}
	}

	public static void RemoveEventListener(this GameObject target, string eventName, Action<IEventObject> callback)
	{
		RemoveEventListener(null, eventName, target, callback);
	}

	public static void AddGlobalEventListener(this object listener, string eventName, Action<IEventObject> callback, int priority = 0)
	{
		if (eventName != null && callback != null)
		{
			Add(global, eventName, listener, callback, priority);
		}
	}

	public static void AddGlobalEventListener(string eventName, Action<IEventObject> callback)
	{
		AddGlobalEventListener(null, eventName, callback, 0);
	}

	public static void RemoveGlobalEventListener(this object listener, string eventName, Action<IEventObject> callback)
	{
		Remove(global, eventName, listener, callback);
	}

	public static void RemoveGlobalEventListener(string eventName, Action<IEventObject> callback)
	{
		RemoveGlobalEventListener(null, eventName, callback);
	}

	public static void DispatchEvent(this GameObject target, string eventName)
	{
		Dictionary<string, List<Listener>> byName;
		if ((object)target != null && local.TryGetValue(target, out byName))
		{
			Dispatch(byName, eventName, target);
		}
	}

	public static void DispatchGlobalEvent(this GameObject target, string eventName)
	{
		Dispatch(global, eventName, target);
	}

	private static void Add(Dictionary<string, List<Listener>> byName, string eventName, object owner, Action<IEventObject> callback, int priority)
	{
		List<Listener> list;
		if (!byName.TryGetValue(eventName, out list))
		{
			list = new List<Listener>();
			byName[eventName] = list;
		}
		if (Find(list, owner, callback) >= 0)
		{
			return;
		}
		int index = 0;
		while (index < list.Count && list[index].priority >= priority)
		{
			index++;
		}
		list.Insert(index, new Listener { owner = owner, callback = callback, priority = priority });
	}

	private static void Remove(Dictionary<string, List<Listener>> byName, string eventName, object owner, Action<IEventObject> callback)
	{
		List<Listener> list;
		if (eventName == null || !byName.TryGetValue(eventName, out list))
		{
			return;
		}
		int index = Find(list, owner, callback);
		if (index >= 0)
		{
			list.RemoveAt(index);
		}
	}

	private static int Find(List<Listener> list, object owner, Action<IEventObject> callback)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (ReferenceEquals(list[i].owner, owner) && list[i].callback == callback)
			{
				return i;
			}
		}
		return -1;
	}

	private static void Dispatch(Dictionary<string, List<Listener>> byName, string eventName, GameObject target)
	{
		List<Listener> list;
		if (eventName == null || !byName.TryGetValue(eventName, out list) || list.Count == 0)
		{
			return;
		}
		EventObject eventObject = new EventObject { EventName = eventName, Target = target };
		foreach (Listener listener in list.ToArray())
		{
			if (!list.Contains(listener))
			{
				continue;
			}
			UnityEngine.Object unityOwner = listener.owner as UnityEngine.Object;
			if ((object)unityOwner != null && unityOwner == null)
			{
				list.Remove(listener);
				continue;
			}
			try
			{
				listener.callback(eventObject);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>The window queue: one window at a time, the lowest priority number first, the next when the shown one closes.</summary>
public class OtherWindowsManager : MonoSingleton<OtherWindowsManager>
{
	public List<GameObject> additionalRoots = new List<GameObject>();
	readonly List<KeyValuePair<GameObject, int>> queue = new List<KeyValuePair<GameObject, int>>();
	GameObject current;

	public void ShowWindow(GameObject window, int priority)
	{
		if ((window == current && current.activeSelf) || IsQueued(window))
			return;
		int at = queue.FindIndex(w => w.Value > priority);
		queue.Insert(at < 0 ? queue.Count : at, new KeyValuePair<GameObject, int>(window, priority));
		ShowNext();
	}

	/// <summary>The window waits in the queue for the one shown to close.</summary>
	public bool IsQueued(GameObject window)
	{
		return queue.Exists(w => w.Key == window);
	}

	public void ClearQueueAndDisableCurrentWindow()
	{
		queue.Clear();
		NGUITools.SetActive(current, false);
		current = null;
	}

	void Update()
	{
		ShowNext();
	}

	void ShowNext()
	{
		if (current != null && current.activeSelf)
			return;
		current = null;
		queue.RemoveAll(w => w.Key == null);
		if (queue.Count == 0)
			return;
		current = queue[0].Key;
		queue.RemoveAt(0);
		NGUITools.SetActive(current, true);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>The popups queued one after another: the first shows, the next when it closes.</summary>
public class WindowsManager : MonoSingleton<WindowsManager>
{
	readonly List<GameObject> queue = new List<GameObject>();

	public void AddToQueue(GameObject window)
	{
		if (!queue.Contains(window))
			queue.Add(window);
		ShowFirst();
	}

	public void CloseCurrentWindow()
	{
		if (queue.Count == 0)
			return;
		NGUITools.SetActive(queue[0], false);
		queue.RemoveAt(0);
		ShowFirst();
	}

	void Update()
	{
		if (queue.Count > 0 && (queue[0] == null || !queue[0].activeSelf))
		{
			queue.RemoveAt(0);
			ShowFirst();
		}
	}

	void ShowFirst()
	{
		if (queue.Count > 0)
			NGUITools.SetActive(queue[0], true);
	}
}

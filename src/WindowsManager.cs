using System.Collections.Generic;
using UnityEngine;

/// <summary>The popups queued one after another: the first shows, the next when it closes.</summary>
public class WindowsManager : MonoSingleton<WindowsManager>
{
	readonly List<GameObject> queue = new List<GameObject>();
	GameObject shown;

	/// <summary>
	/// The window shows in a coming frame, once the one shown has closed, so what the caller sets on it after
	/// this call is in place when it opens. A window showing or waiting is not queued again.
	/// </summary>
	public void AddToQueue(GameObject window)
	{
		if (window != shown && !queue.Contains(window))
			queue.Add(window);
	}

	public void CloseCurrentWindow()
	{
		NGUITools.SetActive(shown, false);
		shown = null;
	}

	void Update()
	{
		if (shown != null && shown.activeSelf)
			return;
		shown = null;
		queue.RemoveAll(window => window == null);
		if (queue.Count == 0)
			return;
		shown = queue[0];
		queue.RemoveAt(0);
		NGUITools.SetActive(shown, true);
	}
}

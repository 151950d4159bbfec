using System.Collections.Generic;
using UnityEngine;

/// <summary>A mini game's window queue: its windows show one at a time, in the order they were added.</summary>
public class WindowsManager : MonoSingleton<WindowsManager>
{
	readonly Queue<GameObject> waiting = new Queue<GameObject>();
	GameObject shown;

	/// <summary>
	/// The window shows in a coming frame, once the one shown has closed, so what the caller sets on it after
	/// this call is in place when it opens.
	/// </summary>
	public void AddToQueue(GameObject window)
	{
		waiting.Enqueue(window);
	}

	public void CloseCurrentWindow()
	{
		NGUITools.SetActive(shown, false);
		shown = null;
	}

	void Update()
	{
		if ((shown != null && shown.activeSelf) || waiting.Count == 0)
		{
			return;
		}
		shown = waiting.Dequeue();
		NGUITools.SetActive(shown, true);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>The win messages waiting to be shown, one after another on the label.</summary>
public class WinMessageStack : MonoBehaviour
{
	const float ShowTime = 1.5f;

	public UILabel label;
	readonly Queue<string> messages = new Queue<string>();
	bool showing;

	public void AddWinMessage(string message)
	{
		messages.Enqueue(message);
		if (!showing)
			ShowNext();
	}

	void ShowNext()
	{
		showing = messages.Count > 0;
		label.text = showing ? messages.Dequeue() : string.Empty;
		if (showing)
			Invoke("ShowNext", ShowTime);
	}
}

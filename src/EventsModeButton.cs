using System.Collections;
using UnityEngine;

/// <summary>A tier's button in the winners popup: a tap, or setting it up selected, asks for that tier's winners.</summary>
public class EventsModeButton : MonoBehaviour
{
	[SerializeField] GameObject selectedHighlight;
	int index;

	public void SetupButton(int index, bool selected)
	{
		this.index = index;
		IsSelected(selected);
		if (selected)
			OnClick();
	}

	public void IsSelected(bool selected)
	{
		selectedHighlight.SetActive(selected);
	}

	void OnClick()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "EventButtonTrigger", new Hashtable { { "modeButton", index } });
	}
}

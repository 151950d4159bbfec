using System;
using UnityEngine;

/// <summary>A prompt with a message and a button; the button closes it and calls back.</summary>
public class UpdateAppPrompt : MonoBehaviour
{
	public UILabel messageLabel;
	public UILabel buttonLabel;
	Action onClose;

	/// <summary>Shows the prompt through the window queue. The flag takes no part.</summary>
	public static void Show(string message, string button, Action onClose, bool flag)
	{
		UpdateAppPrompt prompt = ConnectionlessPopupManager.EnableWindow<UpdateAppPrompt>();
		prompt.messageLabel.text = message;
		prompt.buttonLabel.text = button;
		prompt.onClose = onClose;
	}

	void OnClick()
	{
		NGUITools.SetActive(gameObject, false);
		if (onClose != null)
			onClose();
	}
}

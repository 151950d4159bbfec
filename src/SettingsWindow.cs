using UnityEngine;

/// <summary>
/// The settings window, a window of the window queue (its prefab is prefabs/MonolithWindows/SettingsWindow_&lt;game&gt;):
/// its close, the remove-ads offer, and the sound turned off and on.
/// </summary>
public class SettingsWindow : MonoBehaviour
{
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject removeAdsButton;
	/// <summary>Shown while the sound is on; a tap turns it off.</summary>
	[SerializeField]
	private GameObject soundOnButton;
	/// <summary>Shown while the sound is off; a tap turns it on.</summary>
	[SerializeField]
	private GameObject soundOffButton;

	private void Awake()
	{
		UIEventListener.Get(closeButton).onClick += go => NGUITools.SetActive(gameObject, false);
		UIEventListener.Get(removeAdsButton).onClick += OnRemoveAdsClicked;
		UIEventListener.Get(soundOnButton).onClick += go => SetSound(false);
		UIEventListener.Get(soundOffButton).onClick += go => SetSound(true);
	}

	private void OnEnable()
	{
		ShowSound();
	}

	/// <summary>The sound is on unless the player turned it off; GameControlUI mutes each scene at its start while it is off.</summary>
	private void ShowSound()
	{
		bool on = PlayerPrefs.GetInt("AudioPlaybackEnabled", 1) != 0;
		NGUITools.SetActive(soundOnButton, on);
		NGUITools.SetActive(soundOffButton, !on);
	}

	private void SetSound(bool on)
	{
		PlayerPrefs.SetInt("AudioPlaybackEnabled", on ? 1 : 0);
		AudioListener.volume = on ? 1f : 0f;
		ShowSound();
	}

	/// <summary>The offer shows in this window's place, and brings it back when it closes.</summary>
	private void OnRemoveAdsClicked(GameObject button)
	{
		ConnectionlessPopupManager.EnableWindow<NoAdsPopup>().Source = NoAdsPopup.SourceContext.SettingsWindow;
		NGUITools.SetActive(gameObject, false);
	}
}

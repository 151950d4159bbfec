using System.Collections;
using UnityEngine;

/// <summary>
/// The events window of an event machine: the current event's tier plates (the plates' manager of the event's type shows
/// them, the others hide) with the play and winners buttons. It is open when the machine's scene starts, and registers
/// itself among the window roots so that the window queue can open it again. While the event is played it brings the event
/// panel up to date, and opens the victory popup when a spin has reached the tier in progress.
/// </summary>
public class EventsLobbyPopup : MonoBehaviour
{
	[SerializeField] GamePlatesManager[] platesManagers;
	[SerializeField] CasinoRoyaleUIManager eventPanel;

	void Awake()
	{
		OtherWindowsManager.Instance.additionalRoots.Add(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "CloseLobbyPopup");
		NotificationCenter.DefaultCenter.AddObserver(this, "OpenEventGameUI");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateEventsUI");
	}

	void OnDestroy()
	{
		if (OtherWindowsManager.Instance != null)
			OtherWindowsManager.Instance.additionalRoots.Remove(gameObject);
	}

	/// <summary>Sets the plates up; when the event's play has ended, says so once the window's buttons have checked the event.</summary>
	void OnEnable()
	{
		GameEvent ge = SlotsEngine.Instance.currentGameEvent;
		foreach (GamePlatesManager plates in platesManagers)
		{
			plates.gameObject.SetActive(plates.eventType == ge.type);
			for (int i = 0; i < plates.gamePlates.Length && plates.eventType == ge.type; i++)
				plates.gamePlates[i].Setup(ge.rewards[i], false, ge.type);
		}
		if (ge.PlayEnded)
			StartCoroutine(PostPlayEnded());
	}

	IEnumerator PostPlayEnded()
	{
		yield return null;
		NotificationCenter.DefaultCenter.PostNotification(this, "PostEventsExecution");
	}

	void CloseLobbyPopup()
	{
		gameObject.SetActive(false);
	}

	void OpenEventGameUI()
	{
		eventPanel.UpdateLabel();
	}

	void UpdateEventsUI()
	{
		eventPanel.UpdateLabel();
		if (SlotsEngine.Instance.currentGameEvent.detectCompletedReward() != null)
			ConnectionlessPopupManager.EnableWindow<EventsVictoryPopup>();
	}
}

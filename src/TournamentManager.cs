using UnityEngine;

/// <summary>The machine scene's local tournament display: the standings HUD and the win panel.</summary>
public class TournamentManager : MonoSingleton<TournamentManager>
{
	public GameObject tournamentHUD;
	public TournamentWin tournamentWin;

	public void ShowTournamentMode(bool show)
	{
		NGUITools.SetActive(tournamentHUD, show);
	}

	public void ShowTournamentWinnings(bool show)
	{
		NGUITools.SetActive(tournamentWin.gameObject, show);
	}
}

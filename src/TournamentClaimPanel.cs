/*
 * One row of the finished-tournament results list, showing a tournament's name, the player's place
 * and prize. When collected, it pays the prize, clears the tournament and removes itself.
 */
using UnityEngine;

public class TournamentClaimPanel : MonoBehaviour
{
	public UILabel tournamentNameLabel;
	public UILabel placeLabel;
	public UILabel prizeAmountLabel;
	public Collider collectButton;

	private decimal playerPrize;
	private BYOCTournament byocTournament;

	public void SetUpPrize( BYOCTournament tournament )
	{
		byocTournament = tournament;
		tournamentNameLabel.text = tournament.name;
		playerPrize = tournament.getPlayerPayout();
		// Builds the place text from the number, its ordinal suffix and the localized word for
		// place.
		placeLabel.text = tournament.getPlayerPlace() + Ordinal.AddOrdinal( tournament.getPlayerPlace() ) + " " + Localization.Localize( "tournament_results_place", "Place" );
		prizeAmountLabel.text = playerPrize.ToString( "#,##0" );
	}
	
	private void ClaimPrize()
	{
		Debug.LogWarning( "TournamentClaimPanel] " + playerPrize + " prize claimed." );
    	// Steps run in this order: credit the prize, notify stats listeners, clear the tournament
    	// from the manager, record the place for challenges unless abandoned, save, then destroy
    	// the row.
    	App.Player.AddCredits( playerPrize );
		NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );
		
		BYOCTournamentManager.Instance.clearFinishedTourney(byocTournament);
		if (!byocTournament.abandoned)
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.TournamentPlace(byocTournament.getPlayerPlace());
		
		App.Player.SaveState();

		Destroy();
    }

    private void Destroy()
	{
    	// The grid layout is delayed by 0.1 seconds so it runs after this panel is destroyed.
    	GlobalTournamentResults.Instance.yieldRepositionGrid(0.1f);
    	NGUITools.Destroy( this.gameObject );
    }

    private void OnCollectButtonClick()
    {
    	ClaimPrize();
    }
}

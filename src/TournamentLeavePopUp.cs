/*
 * The popup shown when a player with a positive payout leaves a tournament early. Each time it is
 * enabled, it fills the place, prize and place range from the current tournament. Its leave button
 * leaves the tournament and closes the popup.
 */
using UnityEngine;

public class TournamentLeavePopUp : MonoBehaviour 
{
	[SerializeField]
	private UILabel placeLabel;
	[SerializeField]
	private Ordinal placeOrdinalLabel;
	[SerializeField]
	private UILabel rangePlaceLabel;
	[SerializeField]
	private UILabel prizeAmountLabel;
	[SerializeField]
	private GameObject leaveButton;

	private void Awake()
	{
		// Subscribing in Awake rather than OnEnable keeps the click handler from being added again
		// each time the popup opens.
		UIEventListener.Get(leaveButton).onClick += OnLeaveClicked;
	}
	
	private void OnEnable()
	{
		BYOCTournament byocTournament = UIBYOCTournamentHandler.Instance.currentTournament;
		if (byocTournament == null)
		{
			Debug.LogError( "[TournamentResultsPopup (BYOCTournament)] - A tournament just completed while the player is in the game scene, but the currentTournament reference is null." );
			CloseWindow();
			return;
		}
		int place = byocTournament.getPlayerPlace();
		placeLabel.text = place.ToString();
		
		placeOrdinalLabel.SetOrdinalString( place );
		
		// The prize comes from the handler's total payment, not from the tournament's own payout.
		prizeAmountLabel.text = UIBYOCTournamentHandler.Instance.TotalTournamentPayment.ToString( "#,##0" );

		//Set ranking if populated for the player.
		if( place >= 1 && place <= 3 )
		{
			rangePlaceLabel.text = place.ToString();
		}
		else if( place >= 4 && place <= 5 )
		{
			rangePlaceLabel.text = "4 - 5";
		}
		else if( place >= 6 && place <= 10 )
		{
			rangePlaceLabel.text = "6 - 10";
		}
		else if( place >= 11 && place <= 25 )
		{
			rangePlaceLabel.text = "11 - 25";
		}
		else if( place >= 26 && place <= 50 )
		{
			rangePlaceLabel.text = "26 - 50";
		}
	}
	
	private void CloseWindow()
	{
		NGUITools.SetActive( this.gameObject, false );
	}

	private void OnLeaveClicked( GameObject obj )
	{
		// Leaving runs before the popup closes.
		UIBYOCTournamentHandler.Instance.LeaveTournament();
		CloseWindow();
	}
}

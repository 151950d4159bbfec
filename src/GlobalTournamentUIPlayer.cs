/*
 * Fills one leaderboard row for a given place. The row shows either the player's score and a
 * localized "you" label, or the bot at that place with its number, and it hides itself for places
 * outside the field. Only the player's row is recoloured, by whether its payout is positive.
 */
using System;
using UnityEngine;

public class GlobalTournamentUIPlayer : MonoBehaviour
{
	public UILabel placeLabel;
	public UILabel pointLabel;
	public UILabel nameLabel;
	public Ordinal placeOrdinal;
	public UISprite coloredBackground;

	[SerializeField] private Color noPayoutPlaceColor;
	[SerializeField] private Color payoutPlaceColor;

	private decimal lastPayout;
	
	public void updateStats(int playerPlace, bool userPlayer = false, decimal payout = 0)
	{
		if (UIBYOCTournamentHandler.Instance == null)
			return;
		BYOCTournament tournament = UIBYOCTournamentHandler.Instance.currentTournament;
		if (tournament == null)
			return;

		// Places outside 1..bots plus the player hide this row, which covers the player being first or last.
		if (playerPlace <= 0 || playerPlace > tournament.botList.Count + 1)
		{
			placeLabel.text = string.Empty;
			pointLabel.text = string.Empty;
			nameLabel.text = string.Empty;
			placeOrdinal.SetOrdinalString( 0 );
			if (this.gameObject.activeSelf)
				NGUITools.SetActive(this.gameObject, false);
		} else {
			placeLabel.text = playerPlace.ToString();
			// Bot rows look up the bot at this place twice, once for the score and once for the
			// number used in the name.
			pointLabel.text = userPlayer ? tournament.playerScore.ToString("#,##0") : tournament.getBotAtPlace(playerPlace).score.ToString("#,##0");

			nameLabel.text = userPlayer ? Localization.Localize("tournament_you", "YOU") : Localization.Localize("player_lower", string.Empty) + " " + tournament.getBotAtPlace(playerPlace).botNumber;
			placeOrdinal.SetOrdinalString( playerPlace );
			if ( !this.gameObject.activeSelf )
				NGUITools.SetActive( this.gameObject, true );
		}

		// Runs only for the player's row and only when the payout differs from the last one.
		// lastPayout starts at zero, so an initial zero payout keeps the inspector colours.
		if ( userPlayer && lastPayout != payout )
		{
			bool payoutPositive = payout > GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.ZERO;
			placeLabel.color = payoutPositive ? payoutPlaceColor : noPayoutPlaceColor;
			placeLabel.effectColor = payoutPositive ? Color.black : Color.white;
			placeOrdinal.ordinalLabel.color = payoutPositive ? payoutPlaceColor : noPayoutPlaceColor;
			placeOrdinal.ordinalLabel.effectColor = payoutPositive ? Color.black : Color.white;
			coloredBackground.color = payoutPositive ? payoutPlaceColor : noPayoutPlaceColor;
			lastPayout = payout;
		}
	}
}

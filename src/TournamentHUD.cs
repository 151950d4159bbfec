/*
 * Fills three UILabels with the standings, the player's own place and chips, and the number of
 * hands.
 */
using System.Text;
using UnityEngine;

/// <summary>The local tournament's standings: the leaders, the player's place and chips, and the hands played.</summary>
public class TournamentHUD : MonoBehaviour
{
	public UILabel standingsLabel;
	public UILabel placeLabel;
	public UILabel handsLabel;

	public void SetEveryPositionAndChips(int[] positions, decimal[] chips, int playerPlace, int playerChips)
	{
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < positions.Length; i++)
			text.Append(i + 1).Append(". ").Append(positions[i] == 0 ? "You" : "Player " + positions[i]).Append(' ').Append(chips[i].ToString(Game.numberFormatInt)).Append('\n');
		standingsLabel.text = text.ToString().TrimEnd('\n');
		placeLabel.text = playerPlace + ". You " + playerChips.ToString(Game.numberFormatInt);
	}

	public void SetHands(int hands)
	{
		handsLabel.text = hands.ToString();
	}
}

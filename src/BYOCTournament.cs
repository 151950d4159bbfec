using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A tournament the game's server runs: its name, prize pool, players, end (local time) and machines, the bots
/// that stand for the other players, and the player's score. The player ranks behind the bots of the same score.
/// </summary>
public class BYOCTournament
{
	/// <summary>Another player: the number it is shown by, its score, and the points it gains a second.</summary>
	public class TournamentBot
	{
		public int botNumber;
		public decimal score;
		public decimal pointsPerSecond;
	}

	public string id;
	public string name;
	public decimal prize;
	public int totalPlayers;
	public DateTime timeEnd;
	public List<string> machineList = new List<string>();
	public List<TournamentBot> botList = new List<TournamentBot>();
	/// <summary>The payout of each paying place, the first place first.</summary>
	public List<decimal> payouts = new List<decimal>();
	public decimal playerScore;
	/// <summary>The machine the player last opened the tournament on; null while the player has not joined it.</summary>
	public string lastMachinePlayed;
	/// <summary>The player left it; an abandoned tournament pays nothing.</summary>
	public bool abandoned;

	public double getSecondsLeft()
	{
		return (timeEnd - DateTime.Now).TotalSeconds;
	}

	public int getPlayerPlace()
	{
		return 1 + botList.Count(bot => bot.score >= playerScore);
	}

	/// <summary>The payout of the place; nothing past the paying places.</summary>
	public decimal getPayoutAtPlace(int place)
	{
		return place >= 1 && place <= payouts.Count ? payouts[place - 1] : 0;
	}

	public decimal getPlayerPayout()
	{
		return abandoned ? 0 : getPayoutAtPlace(getPlayerPlace());
	}

	/// <summary>The bot at the place of the ranking that includes the player; null at the player's own place.</summary>
	public TournamentBot getBotAtPlace(int place)
	{
		int playerPlace = getPlayerPlace();
		if (place == playerPlace)
		{
			return null;
		}
		List<TournamentBot> ranking = botList.OrderByDescending(bot => bot.score).ToList();
		return ranking[place < playerPlace ? place - 1 : place - 2];
	}
}

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using MiniJSON;

/// <summary>
/// A game event played on an event machine, as the game's server hands it out: its reward tiers, won in order by
/// reaching each one's target score, and the player's tickets, each of which buys currencyExchange spins of the event.
/// </summary>
public class GameEvent
{
	public enum Type
	{
		WinningsTarget,
		BigWins,
		KOTH
	}

	public Type type;
	public GameEventReward[] rewards;
	/// <summary>The player's tickets.</summary>
	public int hardCurrencyAmount;
	/// <summary>The spins one ticket buys.</summary>
	public int currencyExchange;
	/// <summary>The spins the player has left.</summary>
	public int spinCurrency;

	/// <summary>Neither spins nor tickets are left: the event's play has ended.</summary>
	public bool PlayEnded
	{
		get { return spinCurrency == 0 && hardCurrencyAmount == 0; }
	}

	/// <summary>The event the server runs on the machine, its first tier in progress; null when it runs none there or cannot be reached.</summary>
	public static GameEvent Request(string machine)
	{
		GameEvent found = null;
		App.ApiRequester.DoPost("/api/gameevents", new Dictionary<string, object> { { "machine", machine } }, delegate(string path, Dictionary<string, object> answer)
		{
			if (answer != null && answer["event"] != null)
			{
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
				options.Converters.Add(new JsonStringEnumConverter());
				found = JsonSerializer.Deserialize<GameEvent>(Json.Serialize(answer["event"]), options);
				found.rewards[0].completion = GameEventReward.Completion.InProgress;
			}
		}, 10);
		return found;
	}

	/// <summary>The first tier not completed; the last one once all are.</summary>
	public GameEventReward getCurrentReward()
	{
		foreach (GameEventReward reward in rewards)
		{
			if (reward.completion != GameEventReward.Completion.Completed)
				return reward;
		}
		return rewards[rewards.Length - 1];
	}

	/// <summary>The share of the current tier's target reached, from 0 to 1.</summary>
	public decimal getCurrentProgress()
	{
		GameEventReward reward = getCurrentReward();
		return Math.Min(1m, reward.score / reward.softCurrencyTarget);
	}

	/// <summary>
	/// A spin's win counts toward the tier in progress: its credits, or in a big-wins event one bill when the win comes to
	/// the tier's bill (extraParam).
	/// </summary>
	public void AddWin(decimal win)
	{
		GameEventReward reward = getCurrentReward();
		if (reward.completion == GameEventReward.Completion.InProgress)
			reward.score += type == Type.BigWins ? (win >= reward.extraParam ? 1 : 0) : win;
	}

	/// <summary>The tier in progress once its target is reached, until it is closed; else null.</summary>
	public GameEventReward detectCompletedReward()
	{
		GameEventReward reward = getCurrentReward();
		return reward.completion == GameEventReward.Completion.InProgress && reward.score >= reward.softCurrencyTarget ? reward : null;
	}

	/// <summary>The reached tier is completed and its prize paid; the next tier is in progress.</summary>
	public void closeCompletedReward()
	{
		GameEventReward reward = detectCompletedReward();
		if (reward == null)
			return;
		reward.completion = GameEventReward.Completion.Completed;
		SlotsEngine.ChangeCredits(reward.amount);
		int next = Array.IndexOf(rewards, reward) + 1;
		if (next < rewards.Length)
			rewards[next].completion = GameEventReward.Completion.InProgress;
	}

	public bool CheckAllRewardsCompleted()
	{
		return Array.TrueForAll(rewards, reward => reward.completion == GameEventReward.Completion.Completed);
	}
}

using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>The player's VIP level, by the total of their purchases against the VIP data file, and the level's purchase and login bonuses.</summary>
public class VipHandler : DefaultHandler<VipHandler>
{
	class VipLevel
	{
		public float minPurchase;
		public float purchasePercent;
		public float loginBonusPercent;
	}

	List<VipLevel> levels;

	protected override void AwakeLogic()
	{
		levels = JsonSerializer.Deserialize<List<VipLevel>>(Resources.Load<TextAsset>("vip").text, new JsonSerializerOptions { IncludeFields = true });
	}

	public int GetVIPLevel()
	{
		int level = 0;
		for (int i = 0; i < levels.Count; i++)
		{
			if (App.Player.TotalPurchase >= levels[i].minPurchase)
				level = i;
		}
		return level;
	}

	/// <summary>A purchase of that price adds to the player's total: it earns a VIP point a dollar, and the VIP levels it reaches.</summary>
	public void AddPurchase(float price)
	{
		int level = GetVIPLevel();
		App.Player.TotalPurchase += price;
		ChallengeTracker tracker = MonoSingletonSelfGenerating<ChallengeTracker>.Instance;
		tracker.VipPointsEarned((decimal)price);
		for (int gained = level + 1; gained <= GetVIPLevel(); gained++)
			tracker.VipLevelGained(gained);
	}

	/// <summary>The purchase bonus of a VIP level as a fraction (0.25 for 25%); -1 stands for the player's level.</summary>
	public float GetPurchasePercentByLevel(int level)
	{
		return levels[level < 0 ? GetVIPLevel() : level].purchasePercent;
	}

	/// <summary>The extra the player's VIP level adds to the login bonus, as a fraction (0.1 for 10%).</summary>
	public float GetLoginBonusPercentByLevel()
	{
		return levels[GetVIPLevel()].loginBonusPercent;
	}

	/// <summary>The extra credits the player's VIP level adds to a purchase of that many credits.</summary>
	public decimal GetAdditionalAmountByAmount(decimal amount)
	{
		return GetAdditionalAmountByAmount(amount, false);
	}

	/// <summary>The same extra, rounded to whole credits when asked.</summary>
	public decimal GetAdditionalAmountByAmount(decimal amount, bool round)
	{
		decimal extra = amount * (decimal)GetPurchasePercentByLevel(-1);
		return round ? Math.Round(extra) : extra;
	}
}

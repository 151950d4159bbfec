using System;

/// <summary>One jackpot level: its multiplier and what it asks of the player (VIP level, credits as a percentage of the base pack).</summary>
[Serializable]
public class JackpotLevelInfo
{
	public int multiplier;
	public int vipLevelReq;
	public int creditBalanceReqPackPercent;
}

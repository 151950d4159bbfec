using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>The player's VIP level, by the total of their purchases against the VIP data file.</summary>
public class VipHandler : DefaultHandler<VipHandler>
{
	class VipLevel
	{
		public float minPurchase;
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
}

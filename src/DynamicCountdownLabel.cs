using UnityEngine;

/// <summary>A label counting down to the next login bonus ("H:MM:SS"), "0:00:00" once it is due.</summary>
[RequireComponent(typeof(UILabel))]
public class DynamicCountdownLabel : MonoBehaviour
{
	void Update()
	{
		System.TimeSpan left = BonusCollect.TimeToNextBonus();
		if (left < System.TimeSpan.Zero)
			left = System.TimeSpan.Zero;
		GetComponent<UILabel>().text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}
}

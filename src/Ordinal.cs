using UnityEngine;

/// <summary>The label beside a place that shows its ordinal suffix: st, nd, rd or th.</summary>
public class Ordinal : MonoBehaviour
{
	public UILabel ordinalLabel;

	/// <summary>The suffix of the number: 1st, 2nd, 3rd, 4th, and th for 11 to 13 of each hundred.</summary>
	public static string AddOrdinal(int number)
	{
		if (number % 100 >= 11 && number % 100 <= 13)
		{
			return "th";
		}
		switch (number % 10)
		{
			case 1:
				return "st";
			case 2:
				return "nd";
			case 3:
				return "rd";
			default:
				return "th";
		}
	}

	/// <summary>Shows the place's suffix; no place (0) shows none.</summary>
	public void SetOrdinalString(int place)
	{
		ordinalLabel.text = place > 0 ? AddOrdinal(place) : string.Empty;
	}
}

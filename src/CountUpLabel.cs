using UnityEngine;

/// <summary>A label that counts up to a value over a moment, showing it as a whole number.</summary>
public class CountUpLabel : MonoBehaviour
{
	[SerializeField]
	private UILabel label;

	public float countTime = 1f;

	decimal from;
	decimal to;
	float startTime;
	bool counting;

	/// <summary>Counts up from zero to the value.</summary>
	public void SetText(decimal value)
	{
		SetText(value, 0m);
	}

	/// <summary>Counts up from the start value to the value.</summary>
	public void SetText(decimal value, decimal startValue)
	{
		from = startValue;
		to = value;
		startTime = Time.time;
		counting = true;
		Show(from);
	}

	void Update()
	{
		if (!counting)
		{
			return;
		}
		float part = countTime > 0f ? (Time.time - startTime) / countTime : 1f;
		if (part >= 1f)
		{
			counting = false;
			Show(to);
			return;
		}
		Show(from + (to - from) * (decimal)part);
	}

	void Show(decimal value)
	{
		label.text = value.ToString(Game.numberFormatInt);
	}
}

using UnityEngine;

/// <summary>A label that counts its amount to a new one over Duration seconds.</summary>
[RequireComponent(typeof(UILabel))]
public class TickUpLabel : MonoBehaviour
{
	public enum TickOptions
	{
		TickDownOnly
	}

	public float duration = 1f;

	decimal from;
	decimal to;
	string format;
	float elapsed;
	bool ticking;

	public float Duration
	{
		get { return duration; }
	}

	/// <summary>Shows the amount at once.</summary>
	public void SetText(decimal amount, string amountFormat)
	{
		from = to = amount;
		format = amountFormat;
		ticking = false;
		Show(amount);
	}

	/// <summary>Counts from the amount shown to the target; with TickDownOnly a higher target is shown at once.</summary>
	public void TickTo(decimal target, string amountFormat, TickOptions options)
	{
		from = to;
		to = target;
		format = amountFormat;
		elapsed = 0f;
		ticking = target < from || options != TickOptions.TickDownOnly;
		Show(ticking ? from : to);
	}

	void Update()
	{
		if (!ticking)
			return;
		elapsed += Time.deltaTime;
		ticking = elapsed < duration;
		Show(ticking ? from + (to - from) * (decimal)(elapsed / duration) : to);
	}

	void Show(decimal amount)
	{
		GetComponent<UILabel>().text = System.Math.Round(amount).ToString(format);
	}
}

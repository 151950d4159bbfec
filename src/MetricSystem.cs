using System;
using System.Globalization;

/// <summary>Amounts in short form: 2.5K, 1.3M, 7B.</summary>
public static class MetricSystem
{
	static readonly string[] suffixes = { "", "K", "M", "B", "T" };

	public static string ConvertCurrencyToMetric(decimal amount)
	{
		return ConvertCurrencyToMetric(amount, 2, 0, 2, 3);
	}

	/// <summary>
	/// Amounts with more than abbreviateAbove whole digits are divided by thousands and given K, M, B or T; the
	/// figure keeps up to precision significant digits, with minDecimals to maxDecimals decimals.
	/// </summary>
	public static string ConvertCurrencyToMetric(decimal amount, int precision, int minDecimals, int maxDecimals, int abbreviateAbove)
	{
		int step = 0;
		decimal figure = amount;
		while (step < suffixes.Length - 1 && Math.Abs(Math.Truncate(figure)).ToString(CultureInfo.InvariantCulture).Length > abbreviateAbove)
		{
			figure /= 1000m;
			step++;
		}
		int wholeDigits = Math.Abs(Math.Truncate(figure)).ToString(CultureInfo.InvariantCulture).Length;
		int decimals = Math.Max(minDecimals, Math.Min(maxDecimals, precision - wholeDigits));
		figure = Math.Round(figure, decimals, MidpointRounding.AwayFromZero);
		return figure.ToString("#,##0." + new string('0', minDecimals) + new string('#', decimals - minDecimals), CultureInfo.InvariantCulture) + suffixes[step];
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// Weighted bag of ints. roll() draws a value with probability weight / total weight; with
/// replacement off the drawn value leaves the set. Adding a value already present adds to its weight.
/// </summary>
public class RandomSet
{
	public bool replacement = true;

	private readonly List<int> values = new List<int>();
	private readonly List<int> weights = new List<int>();

	public void add(int value, int weight)
	{
		if (weight <= 0)
		{
			return;
		}
		int index = values.IndexOf(value);
		if (index >= 0)
		{
			weights[index] += weight;
			return;
		}
		values.Add(value);
		weights.Add(weight);
	}

	public void addIntRange(int min, int maxIncl)
	{
		for (int i = min; i <= maxIncl; i++)
		{
			add(i, 1);
		}
	}

	public void clear()
	{
		values.Clear();
		weights.Clear();
	}

	public int count()
	{
		return values.Count;
	}

	/// <summary>
	/// Draws a value by weight; with replacement off it leaves the set. The flag takes no part in the draw:
	/// callers pass false or leave it out, and none relies on it.
	/// </summary>
	public int roll(bool flag = true)
	{
		if (values.Count == 0)
		{
			throw new InvalidOperationException("RandomSet.roll on an empty set");
		}
		int total = 0;
		foreach (int w in weights)
		{
			total += w;
		}
		int pick = UnityEngine.Random.Range(0, total);
		int index = 0;
		while (pick >= weights[index])
		{
			pick -= weights[index];
			index++;
		}
		int value = values[index];
		if (!replacement)
		{
			values.RemoveAt(index);
			weights.RemoveAt(index);
		}
		return value;
	}

	public static int singleInRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}
}

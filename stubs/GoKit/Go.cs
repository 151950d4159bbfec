// Stand-in for the GoKit tween library: Go.to animates a target's int and float properties over game time, eased, and calls back on each update and on completion.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	SineIn,
	SineOut,
	SineInOut,
	QuadIn,
	QuadOut,
	QuadInOut,
	CubicIn,
	CubicOut,
	CubicInOut,
	CircIn,
	CircOut,
	CircInOut
}

public class AbstractGoTween
{
	internal object target;
	internal float duration;
	internal float elapsed;
	internal GoTweenConfig config;
	internal readonly Dictionary<PropertyInfo, int> starts = new Dictionary<PropertyInfo, int>();
	internal readonly Dictionary<PropertyInfo, float> floatStarts = new Dictionary<PropertyInfo, float>();

	/// <summary>Moves the tween on; true once it has finished.</summary>
	internal bool Step(float deltaTime)
	{
		elapsed += deltaTime;
		float linear = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
		float factor = Ease(config.easeType, linear);
		foreach (KeyValuePair<PropertyInfo, int> start in starts)
			start.Key.SetValue(target, (int)Math.Round(start.Value + (config.intProps[start.Key.Name] - start.Value) * factor));
		foreach (KeyValuePair<PropertyInfo, float> start in floatStarts)
			start.Key.SetValue(target, start.Value + (config.floatProps[start.Key.Name] - start.Value) * factor);
		if (config.update != null)
			config.update(this);
		if (linear < 1f)
			return false;
		if (config.complete != null)
			config.complete(this);
		return true;
	}

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.SineIn:
				return 1f - MathF.Cos(t * MathF.PI * 0.5f);
			case GoEaseType.SineOut:
				return MathF.Sin(t * MathF.PI * 0.5f);
			case GoEaseType.SineInOut:
				return (1f - MathF.Cos(t * MathF.PI)) * 0.5f;
			case GoEaseType.QuadIn:
				return t * t;
			case GoEaseType.QuadOut:
				return t * (2f - t);
			case GoEaseType.QuadInOut:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case GoEaseType.CubicIn:
				return t * t * t;
			case GoEaseType.CubicOut:
				return 1f - (1f - t) * (1f - t) * (1f - t);
			case GoEaseType.CubicInOut:
				return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case GoEaseType.CircIn:
				return 1f - MathF.Sqrt(1f - t * t);
			case GoEaseType.CircOut:
				return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case GoEaseType.CircInOut:
				return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) * 0.5f : (MathF.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) * 0.5f;
			default:
				return t;
		}
	}
}

public class GoTween : AbstractGoTween
{
}

public class GoTweenConfig
{
	internal readonly Dictionary<string, int> intProps = new Dictionary<string, int>();
	internal readonly Dictionary<string, float> floatProps = new Dictionary<string, float>();
	internal Action<AbstractGoTween> update;
	internal Action<AbstractGoTween> complete;
	internal GoEaseType easeType = GoEaseType.Linear;

	public GoTweenConfig intProp(string propertyName, int endValue)
	{
		intProps[propertyName] = endValue;
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		floatProps[propertyName] = endValue;
		return this;
	}

	public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
	{
		update = onUpdate;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		complete = onComplete;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType ease)
	{
		easeType = ease;
		return this;
	}
}

public static class Go
{
	class Runner : MonoBehaviour
	{
		internal readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

		void Update()
		{
			foreach (AbstractGoTween tween in tweens.ToArray())
			{
				if (!tweens.Contains(tween))
					continue;
				UnityEngine.Object owner = tween.target as UnityEngine.Object;
				if (!ReferenceEquals(owner, null) && owner == null || tween.Step(Time.deltaTime))
					tweens.Remove(tween);
			}
		}
	}

	static Runner runner;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("GoKit");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		GoTween tween = new GoTween { target = target, duration = duration, config = config };
		foreach (string name in config.intProps.Keys)
		{
			PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			tween.starts[property] = (int)property.GetValue(target);
		}
		foreach (string name in config.floatProps.Keys)
		{
			PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			tween.floatStarts[property] = (float)property.GetValue(target);
		}
		runner.tweens.Add(tween);
		return tween;
	}

	/// <summary>Stops every tween of the target where it is.</summary>
	public static void killAllTweensWithTarget(object target)
	{
		if (runner != null)
			runner.tweens.RemoveAll(tween => ReferenceEquals(tween.target, target));
	}
}

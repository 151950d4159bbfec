// Stand-in for the GoKit tween library: Go.to animates a target's float and int properties (or fields) over game time, eased,
// calling back on each update and at the end; a tween stops with its target or when killed.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This stub has only two curves, unlike GoKit, whose GoEaseType also offers sine, quad, cubic,
/// bounce, elastic and other eases.
/// </summary>
public enum GoEaseType
{
	Linear,
	CircOut,
}

public class AbstractGoTween
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	internal object target;
	internal float duration;
	internal float elapsed;
	internal GoTweenConfig config;
	internal readonly Dictionary<string, float> starts = new Dictionary<string, float>();

	/// <summary>Moves the tween on; true once it has finished.</summary>
	internal bool Step(float deltaTime)
	{
		elapsed += deltaTime;
		float factor = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
		float eased = config.easeType == GoEaseType.CircOut ? MathF.Sqrt(1f - (factor - 1f) * (factor - 1f)) : factor;
		foreach (KeyValuePair<string, float> start in starts)
			Set(start.Key, start.Value + (config.props[start.Key] - start.Value) * eased);
		if (config.update != null)
			config.update(this);
		if (factor >= 1f && config.complete != null)
			config.complete(this);
		return factor >= 1f;
	}

	internal float Get(string name)
	{
		PropertyInfo property = target.GetType().GetProperty(name, Members);
		return Convert.ToSingle(property != null ? property.GetValue(target) : target.GetType().GetField(name, Members).GetValue(target));
	}

	void Set(string name, float value)
	{
		PropertyInfo property = target.GetType().GetProperty(name, Members);
		FieldInfo field = property == null ? target.GetType().GetField(name, Members) : null;
		Type type = property != null ? property.PropertyType : field.FieldType;
		object converted = type == typeof(int) ? (object)(int)Math.Round(value) : value;
		if (property != null)
			property.SetValue(target, converted);
		else
			field.SetValue(target, converted);
	}
}

/// <summary>
/// GoTween and its base offer no play, pause, reverse, complete or destroy here, unlike GoKit,
/// where a tween can be controlled through them.
/// </summary>
public class GoTween : AbstractGoTween
{
}

public class GoTweenConfig
{
	internal readonly Dictionary<string, float> props = new Dictionary<string, float>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> update;
	internal Action<AbstractGoTween> complete;

	public GoTweenConfig intProp(string propertyName, int endValue)
	{
		props[propertyName] = endValue;
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		props[propertyName] = endValue;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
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
				UnityEngine.Object owner = tween.target as UnityEngine.Object;
				if (!tweens.Contains(tween))
					continue;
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
		foreach (string name in config.props.Keys)
			tween.starts[name] = tween.Get(name);
		runner.tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		if (runner != null)
			runner.tweens.RemoveAll(tween => tween.target == target);
	}
}

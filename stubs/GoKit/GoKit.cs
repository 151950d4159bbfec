// Stand-in for GoKit (Go-tween): tweens of a behaviour's float and int properties (or fields) over game time, run as a coroutine of that behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	CircOut,
}

public class AbstractGoTween
{
	public object target { get; protected set; }
	public float duration { get; protected set; }
	public float totalElapsedTime { get; protected set; }
	public bool isComplete { get; protected set; }
}

public class GoTween : AbstractGoTween
{
	readonly GoTweenConfig config;
	readonly float[] starts;
	internal bool killed;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		starts = new float[config.properties.Count];
		for (int i = 0; i < starts.Length; i++)
			starts[i] = Convert.ToSingle(Get(config.properties[i].Key));
	}

	internal IEnumerator Run()
	{
		while (!killed && !isComplete)
		{
			yield return null;
			if (killed)
				yield break;
			totalElapsedTime = Math.Min(totalElapsedTime + Time.deltaTime, duration);
			float t = duration > 0f ? totalElapsedTime / duration : 1f;
			if (config.easeType == GoEaseType.CircOut)
				t = MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			for (int i = 0; i < starts.Length; i++)
				Set(config.properties[i].Key, starts[i] + (config.properties[i].Value - starts[i]) * t);
			isComplete = totalElapsedTime >= duration;
			if (config.onUpdateAction != null)
				config.onUpdateAction(this);
		}
		if (isComplete && config.onCompleteAction != null)
			config.onCompleteAction(this);
	}

	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	object Get(string name)
	{
		PropertyInfo p = target.GetType().GetProperty(name, Members);
		return p != null ? p.GetValue(target) : target.GetType().GetField(name, Members).GetValue(target);
	}

	void Set(string name, float value)
	{
		PropertyInfo p = target.GetType().GetProperty(name, Members);
		Type type = p != null ? p.PropertyType : target.GetType().GetField(name, Members).FieldType;
		object converted = type == typeof(int) ? (object)(int)Math.Round(value) : value;
		if (p != null)
			p.SetValue(target, converted);
		else
			target.GetType().GetField(name, Members).SetValue(target, converted);
	}
}

public class GoTweenConfig
{
	internal readonly List<KeyValuePair<string, float>> properties = new List<KeyValuePair<string, float>>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> onUpdateAction;
	internal Action<AbstractGoTween> onCompleteAction;

	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		properties.Add(new KeyValuePair<string, float>(propertyName, endValue));
		return this;
	}

	public GoTweenConfig intProp(string propertyName, int endValue)
	{
		properties.Add(new KeyValuePair<string, float>(propertyName, endValue));
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
	{
		onUpdateAction = onUpdate;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteAction = onComplete;
		return this;
	}
}

public static class Go
{
	static readonly List<GoTween> tweens = new List<GoTween>();

	/// <summary>Tweens the target's properties to the config's values; the target is the behaviour that runs the tween.</summary>
	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		tweens.RemoveAll(t => t.isComplete || t.killed || !(UnityEngine.Object)t.target);
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		((MonoBehaviour)target).StartCoroutine(tween.Run());
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach (GoTween tween in tweens.FindAll(t => t.target == target))
			tween.killed = true;
		tweens.RemoveAll(t => t.target == target);
	}
}

// Stand-in for the GoKit tween library: Go.to animates a target's int properties over game time and calls back on each update.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class AbstractGoTween
{
	internal object target;
	internal float duration;
	internal float elapsed;
	internal GoTweenConfig config;
	internal readonly Dictionary<PropertyInfo, int> starts = new Dictionary<PropertyInfo, int>();

	/// <summary>Moves the tween on; true once it has finished.</summary>
	internal bool Step(float deltaTime)
	{
		elapsed += deltaTime;
		float factor = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
		foreach (KeyValuePair<PropertyInfo, int> start in starts)
			start.Key.SetValue(target, (int)Math.Round(start.Value + (config.intProps[start.Key.Name] - start.Value) * factor));
		if (config.update != null)
			config.update(this);
		return factor >= 1f;
	}
}

public class GoTween : AbstractGoTween
{
}

public class GoTweenConfig
{
	internal readonly Dictionary<string, int> intProps = new Dictionary<string, int>();
	internal Action<AbstractGoTween> update;

	public GoTweenConfig intProp(string propertyName, int endValue)
	{
		intProps[propertyName] = endValue;
		return this;
	}

	public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
	{
		update = onUpdate;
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
		runner.tweens.Add(tween);
		return tween;
	}
}

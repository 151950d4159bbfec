using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with an empty engine at time zero, fresh preferences and a seeded random.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = prefs;
		UnityEngine.Random.seed = 1;
		Application.logMessageReceived += Record;
	}

	void Record(string text, string stack, LogType type)
	{
		log.Add(type + ": " + text);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Record;
		File.Delete(prefs);
	}

	/// <summary>Starts the game as the host does.</summary>
	protected void StartGame()
	{
		Host.Start(prefs);
	}

	protected static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	protected static GameObject At(string path)
	{
		GameObject go = Engine.FindPath(path, false);
		Assert.NotNull(go);
		return go;
	}
}

/*
 * Base of every game test. The constructor puts the engine, preferences, random seed, server, ad,
 * store and social plugins back into a known state, and Dispose undoes what the constructor hooks
 * up. Tests read Unity log messages through log and call StartGame to boot the game on the test's
 * own preferences file. Parallel runs are turned off for the assembly because all of this is
 * static state that the tests share.
 */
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
	/// <summary>
	/// A fresh temporary preferences file for each test instance, deleted in Dispose, so no test
	/// sees another's saved data.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = prefs;
		// A fixed seed makes random outcomes repeat from run to run.
		UnityEngine.Random.seed = 1;
		GameServer.Reset();
		ChartboostPlugin.Current = null;
		ChartboostPlugin.Interstitials.Clear();
		AppLovinWrapper.CallbackObject = null;
		com.threelm.unity.store.UpdatePrompt.InitCount = 0;
		P31MetroStore.DeviceProperties.DeviceModel = "unknown .NET";
		AdsWrapper.ShowingVideoAd = AdsWrapper.ShowingIAPWindow = false;
		App.ServerSettings.Clear();
		AdsWrapper.Update();
		// Clears SlotsApp's private static data by reflection so nothing carries over from an
		// earlier test.
		typeof(SlotsApp).GetField("data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		ResetFacebook("initialized", false);
		ResetFacebook("_AvailableTask", FacebookPlugin.TASK_NONE);
		ResetFacebook("_LastCompleted", FacebookPlugin.TASK_LOGIN);
		ResetFacebook("friendsIdsArray", null);
		ResetFacebook("avatarTexturesByFbid", new Dictionary<string, List<UITexture>>());
		ResetFacebook("imageRequestsByFbid", new Dictionary<string, pririto.net.ImageRequest>());
		FacebookPlugin.userFbid = string.Empty;
		FB.IsLoggedIn = false;
		FB.LoginAccepted = true;
		FB.Friends.Clear();
		FB.AppRequests.Clear();
		// Copies Unity log lines into log. Dispose removes this handler, so a subclass that
		// overrides Dispose must call base.Dispose.
		Application.logMessageReceived += Record;
	}

	/// <summary>Facebook starts again with each test, its player not logged in.</summary>
	protected static void ResetFacebook(string field, object value)
	{
		typeof(FacebookPlugin).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	void Record(string text, string stack, LogType type)
	{
		log.Add(type + ": " + text);
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= Record;
		File.Delete(prefs);
	}

	/// <summary>Starts the game as the host does, and runs its first frame.</summary>
	protected void StartGame()
	{
		Host.Start(prefs);
		Engine.Frame();
	}

	/// <summary>
	/// Sets an instance field by name through reflection, public or private; a misspelt name makes
	/// GetField return null, and the call then throws.
	/// </summary>
	protected static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	protected static GameObject At(string path)
	{
		// Fails the test at once when nothing is found at the path.
		GameObject go = Engine.FindPath(path, false);
		Assert.NotNull(go);
		return go;
	}
}

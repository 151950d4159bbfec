/*
 * The shared services sit in static fields that the getters create on first read, and one App
 * survives scene loads. Awake resets those services and lists the components, and Start runs the
 * components and syncs with the server at once and then every 300 seconds. Each reply updates
 * ServerSettings, the player's bucket and the economy version before the components hear of it and
 * OnDataReady is posted. Pausing and quitting save the player.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app object: it owns the app's services (config, player, tracker, server requests) and its components,
/// starts them, forwards pauses to them and keeps them up to date with the server.
/// </summary>
public class App : MonoBehaviour
{
	const float ServerUpdateInterval = 300f;

	static ApplicationConfig config;
	static Player player;
	static TrackerHub tracker;
	static ApiRequester apiRequester;
	static App instance;

	/// <summary>The settings the last server sync handed out.</summary>
	public static Dictionary<string, object> ServerSettings = new Dictionary<string, object>();

	readonly List<AppComponent> components = new List<AppComponent>();
	CurrencyTracker currencyTracker;
	bool serverUpdated;

	public static ApplicationConfig Config
	{
		get { return config ?? (config = ApplicationConfig.Load()); }
	}

	public static Player Player
	{
		get { return player ?? (player = Player.Load(Config.startingCredits)); }
	}

	public static Tracker Tracker
	{
		get { return tracker ?? (tracker = new TrackerHub()); }
	}

	public static StoreConfig StoreConfig
	{
		get { return Config.store; }
	}

	public static ApiRequester ApiRequester
	{
		get { return apiRequester ?? (apiRequester = new ApiRequester()); }
	}

	void Awake()
	{
		// A later App, such as one in a scene loaded again, destroys itself so that only the first
		// keeps running.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		config = null;
		player = null;
		tracker = null;
		ServerSettings = new Dictionary<string, object>();
		currencyTracker = new CurrencyTracker();
		// The hub is built here, not through the Tracker getter, so the CurrencyTracker is
		// registered on the hub that every caller gets.
		tracker = new TrackerHub();
		tracker.Register(currencyTracker);

		string gameName = Config.gamePathName;
		if (AdsComponent.isComponentRequired())
			components.Add(new AdsComponent(gameName, name));
		components.Add(new AppRaterComponent(gameName, name));
		components.Add(new SlotsDailyGoalsComponent(gameName, name));
		FacebookPlugin.init(name, gameName);
	}

	void Start()
	{
		// Every component gets onStartApp before any gets initializeOnMainThread, each in the
		// order they were added.
		foreach (AppComponent component in components)
			component.onStartApp();
		foreach (AppComponent component in components)
			component.initializeOnMainThread();
		ServerUpdate();
		// The repeat finds ServerUpdate by name, so renaming the method stops later syncs without
		// a compile error.
		InvokeRepeating("ServerUpdate", ServerUpdateInterval, ServerUpdateInterval);
	}

	void ServerUpdate()
	{
		Dictionary<string, object> request = new Dictionary<string, object>();
		request.Add("user_public_id", Player.id);
		ApiRequester.DoPost("/api/update", request, OnServerUpdate, 10);
	}

	void OnServerUpdate(string method, Dictionary<string, object> response)
	{
		if (response == null)
			return;
		ServerSettings = response;
		if (response.ContainsKey("bucket"))
			Player.playerBucket = response["bucket"].ToString();
		if (response.ContainsKey("economy_version"))
			currencyTracker.initEconomyVersion(response["economy_version"].ToString());
		// Only the first reply that is not null counts as initial, because a null reply returns
		// before this flag is touched.
		bool first = !serverUpdated;
		serverUpdated = true;
		foreach (AppComponent component in components)
		{
			if (first)
				component.onInitialServerUpdate();
			else
				component.onServerUpdate();
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDataReady");
	}

	/// <summary>The new scene's HUD and machines wait for the player's data, which is ready.</summary>
	void OnLevelWasLoaded(int level)
	{
		// A duplicate still waiting on its deferred Destroy fails this check, so OnDataReady goes
		// out once per load.
		if (instance == this)
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDataReady");
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
			Player.SaveState();
		foreach (AppComponent component in components)
			component.onApplicationPause(pauseStatus);
	}

	void OnApplicationQuit()
	{
		Player.SaveState();
	}
}

/// <summary>
/// A part of the app that the app object starts and keeps informed: start, pause and resume, server updates.
/// </summary>
public abstract class AppComponent
{
	/// <summary>The name of the app object, which native plug-ins send their callbacks to.</summary>
	public const string GAME_OBJECT_NAME = "App";

	public string componentName;
	protected readonly string gameName;
	protected readonly string gameObjectName;

	public AppComponent(string gameName, string gameObjectName)
	{
		this.gameName = gameName;
		this.gameObjectName = gameObjectName;
		componentName = GetType().Name;
	}

	public virtual bool RunInMainThread
	{
		get { return false; }
	}

	public virtual void onStartApp()
	{
	}

	public virtual void initializeOnMainThread()
	{
	}

	public virtual void onApplicationPause(bool pauseStatus)
	{
	}

	public virtual void onInitialServerUpdate()
	{
	}

	public virtual void onServerUpdate()
	{
	}
}

/*
 * Runs the update prompt each time the server sends an update, the first one and every later one,
 * by passing UpdatePromptConfig to UpdatePrompt.Init. This base class supplies an empty config and
 * fixed rating values. A subclass can replace any of them because they are virtual.
 */
using UnityEngine;


using com.threelm.unity.store;


public class AppRaterComponent : AppComponent {
		
	public AppRaterComponent(string gameName, string gameObjectName) 
		: base(gameName, gameObjectName) 
	{
		componentName = "AppRaterComponent";
	}
	
	
	public override void onStartApp()
	{


	}
	
	
	public override void onInitialServerUpdate()
	{
		ShowUpdatePrompt();
	}
	
	public override void onServerUpdate()
	{
		ShowUpdatePrompt();
	}

	
	private void ShowUpdatePrompt()
	{
		UpdatePrompt.Init(UpdatePromptConfig);
	}

	public virtual pririto.storage.JsonDictionary UpdatePromptConfig
	{
		get
		{

			// A new, empty dictionary is built on every read, so changes made to one result are
			// not kept for the next prompt.
			return new pririto.storage.JsonDictionary();

		}
	}
	
	/// <summary>
	/// These values are fixed defaults; a subclass that needs others must override them.
	/// </summary>
	public virtual int CreditsForRating
	{
		get {
			return 500;
		}
	}
	
	public virtual int DaysUntilPrompt
	{
		get {
			return 1;
		}
	}
	
	public virtual int LaunchesUntilPrompt
	{
		get {
			return 2;
		}
	}
	
}

/*
 * Registers slots daily goals as an app component that runs on the main thread and does nothing
 * there at startup.
 */
using UnityEngine;

public class SlotsDailyGoalsComponent : AppComponent
{
	public override bool RunInMainThread
	{
		get
		{
            return true;
		}
	}
	
	public SlotsDailyGoalsComponent(string gameName, string gameObjectName)
	: base(gameName, gameObjectName)
	{
		componentName = "SlotsDailyGoalComponent";
	}

	public override void initializeOnMainThread () {}
}

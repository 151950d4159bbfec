/// <summary>
/// Base for daily goal handlers: subclasses supply default task and button texts, which
/// getTaskLocalization and getButtonLocalization pass to Localization.Localize as fallbacks under
/// the goal's identifier. The other hooks have inert defaults: goals report unavailable, every
/// condition passes, parameters are null, and dispatch, update and window calls do nothing.
/// compareParameter casts both values to string and compares them, and collectReward adds the
/// reward to App.Player's credits.
/// </summary>
public abstract class DailyGoalHelper
{
	// Methods that will be implemented in the sub-classes
    public abstract string getGoalsDefaultString(GoalInfo goalInfo);
    public abstract string getGoalsButtonDefaultString(GoalInfo goalInfo);

	public virtual bool availableConditions(string goalId, string[] conditions){
	    return true;
	}

    public virtual object getParameter(string parameter)
    {
        return null;
    }

    public virtual bool isDailyGoalsAvailable()
    {
        return false;
    }

    public virtual string getTaskLocalization(ref GoalInfo goal)
    {
        return Localization.Localize(goal.identifier, getGoalsDefaultString(goal));
    }

    public virtual string getButtonLocalization(ref GoalInfo goal)
    {
        return Localization.Localize(goal.identifier, getGoalsButtonDefaultString(goal));
    }

    public virtual void dispatchAction(GoalInfo goal)
    {
		
    }

    public virtual void dispatchAction(string goalId)
    {
    }

    public virtual void UpdateGoal(ref GoalInfo goal)
    {
    }

    public virtual bool compareParameter(string parameterName, ref object goalValue, object eventValue)
    {
        return (string)goalValue == (string)eventValue;
    }

    public virtual void showDailyGoalWindow(GoalInfo goalInfo, int index)
    {

    }

    public virtual void collectReward(decimal reward)
    {

        App.Player.AddCredits(reward);
    }
}

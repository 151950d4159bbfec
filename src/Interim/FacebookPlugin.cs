// Interim: the members of FacebookPlugin (FacebookPlugin.cs, the social issue) that the daily goals call, until that file builds; this file
// goes then. As there before the Facebook SDK has started, no task is available and PerformTask does nothing.
public class FacebookPlugin
{
	public const string TASK_NONE = "task_none";
	public const string TASK_LOGIN = "task_login";

	static string _LastCompleted = TASK_LOGIN;

	public static string AvailableTask
	{
		get { return TASK_NONE; }
	}

	public static string LastCompletedTask
	{
		get { return _LastCompleted; }
		set { _LastCompleted = value; }
	}

	public static void PerformTask()
	{
	}
}

// Interim: the members of FacebookPlugin (FacebookPlugin.cs, the social issue) that the daily goals call, until that file builds; this file
// goes then. As there before the Facebook SDK has started, no task is available, the last one done counts as the log-in, and PerformTask
// does nothing.
public class FacebookPlugin
{
	public const string TASK_NONE = "task_none";
	public const string TASK_LOGIN = "task_login";

	public static string AvailableTask
	{
		get { return TASK_NONE; }
	}

	public static string LastCompletedTask
	{
		get { return TASK_LOGIN; }
	}

	public static void PerformTask()
	{
	}
}

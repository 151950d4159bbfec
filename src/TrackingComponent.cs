/// <summary>Why the app goes to the background next: the tracking tells a pause for Facebook from the player leaving.</summary>
public class TrackingComponent
{
	public enum AppPauseIntent
	{
		None,
		Facebook
	}

	public static AppPauseIntent CurrentIntent = AppPauseIntent.None;
}

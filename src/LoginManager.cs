/// <summary>The player's log-in: whether this run is their first session, during which the bonus popup keeps its banners as they are.</summary>
public static class LoginManager
{
	public static bool firstSession;
}

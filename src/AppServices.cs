/// <summary>What a tracker may reach of the app.</summary>
public class AppServices
{
	public Player Player
	{
		get { return App.Player; }
	}

	public ApiRequester ApiRequester
	{
		get { return App.ApiRequester; }
	}
}

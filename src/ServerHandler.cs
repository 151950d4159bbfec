using System.Collections.Generic;

/// <summary>Sends the player's data to the game's server.</summary>
public class ServerHandler : DefaultHandler<ServerHandler>
{
	/// <summary>Posts the player's id and e-mail now, without waiting for the next sync.</summary>
	public void RequestDataFlush()
	{
		Dictionary<string, object> request = new Dictionary<string, object>();
		request.Add("user_public_id", App.Player.id);
		request.Add("email", App.Player.Email);
		App.ApiRequester.DoPost("/api/update", request, OnFlushed, 10);
	}

	void OnFlushed(string method, Dictionary<string, object> response)
	{
	}
}

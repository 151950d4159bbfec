using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>Requests to the game's server at the config's address.</summary>
public class ApiRequester
{
	public bool Reachable()
	{
		return GameServer.Online;
	}

	/// <summary>Posts the body, serialised now, and always calls back: with the answer, or with null on a failure.</summary>
	public void DoPost(string path, Dictionary<string, object> body, Action<string, Dictionary<string, object>> callback, int timeout)
	{
		string answer = GameServer.Post(App.Config.GetServerURL() + path, Json.Serialize(body));
		Dictionary<string, object> response = Json.Deserialize(answer) as Dictionary<string, object>;
		if (response == null)
			Debug.LogWarning("ApiRequester: " + path + " failed");
		callback(path, response);
	}
}

// Stand-in for the Facebook SDK for Unity: a plain sign-in and social service on this machine. Its user and friends are
// set by the host or a test; it answers through the delegates the code passes, at once, and keeps the requests made. The
// log-in is kept in the device's preferences between runs, as the SDK keeps its session.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public static class FB
{
	public static string AppId;
	public static bool IsLoggedIn
	{
		get { return UnityEngine.PlayerPrefs.GetInt("fb_logged_in") == 1; }
		set { UnityEngine.PlayerPrefs.SetInt("fb_logged_in", value ? 1 : 0); }
	}
	/// <summary>Whether the player accepts the log-in the game asks for.</summary>
	public static bool LoginAccepted = true;
	public static string FirstName = "Pat";
	public static string LastName = "Lee";
	public static readonly List<string> Friends = new List<string>();
	public static readonly List<string> AppRequests = new List<string>();
	static string userId = "100000000000001";

	public static string UserId
	{
		get { return IsLoggedIn ? userId : string.Empty; }
		set { userId = value; }
	}

	public static void Init(Action onInitComplete, string appId)
	{
		AppId = appId;
		onInitComplete();
	}

	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		IsLoggedIn = LoginAccepted;
		callback(IsLoggedIn ? Result(new Dictionary<string, object> { { "user_id", userId } }) : new FBResult { Text = "{}", Error = "login cancelled" });
	}

	/// <summary>The Graph calls the game makes: the player's name, the friends to invite, and achievements.</summary>
	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData)
	{
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult { Text = "{}", Error = "not logged in" };
		else if (query.StartsWith("/me?fields="))
			result = Result(new Dictionary<string, object> { { "first_name", FirstName }, { "last_name", LastName } });
		else if (query == "/me/invitable_friends")
			result = Result(new Dictionary<string, object> { { "data", Friends.Select(id => (object)new Dictionary<string, object> { { "id", id } }).ToList() } });
		else
			result = Result(new Dictionary<string, object> { { "success", true } });
		if (callback != null)
			callback(result);
	}

	/// <summary>Sends the request to the recipients given; the answer lists them.</summary>
	public static void AppRequest(string message, string[] to, object filters, string[] excludeIds, int? maxRecipients, string data, string title, Facebook.FacebookDelegate callback)
	{
		AppRequests.Add(message);
		List<object> recipients = to == null ? new List<object>() : to.Cast<object>().ToList();
		callback(Result(new Dictionary<string, object> { { "request", AppRequests.Count.ToString() }, { "to", recipients } }));
	}

	static FBResult Result(Dictionary<string, object> body)
	{
		return new FBResult { Text = Json.Serialize(body) };
	}
}

public class FBResult
{
	public string Text;
	public string Error;
}

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST
	}
}

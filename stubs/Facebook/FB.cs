// Stand-in for the Facebook SDK's FB: signs in a local player (FB_USER_ID, FB_USER_NAME) and answers from it; the
// session is kept, as the SDK keeps it between launches, in the PlayerPrefs file until Logout.
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
	private const string SessionKey = "FB.session";
	private static int requestCount;

	public static bool IsLoggedIn { get { return PlayerPrefs.GetInt(SessionKey, 0) == 1; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		PlayerPrefs.SetInt(SessionKey, 1);
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId() } }), null);
	}

	public static void Logout()
	{
		PlayerPrefs.SetInt(SessionKey, 0);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (!IsLoggedIn)
			Answer(callback, null, "Not logged in");
		else if (query.StartsWith("/me"))
			Answer(callback, Json.Serialize(new Dictionary<string, object> {
				{ "id", UserId() }, { "name", UserName() }, { "user_id", UserId() }, { "nickname", UserName() } }), null);
		else if (query.Contains("friends") || query.Contains("scores"))
			Answer(callback, Friends(), null);
		else
			Answer(callback, null, "Unsupported query: " + query);
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		requestCount++;
		Answer(callback, Json.Serialize(new Dictionary<string, object> {
			{ "request", UserId() + "_" + requestCount }, { "to", to != null ? to : Picked() } }), null);
	}

	// The player's friends who play, each as {"user":{"id"}}: the ids in FB_FRIENDS (comma-separated), none by default.
	static string Friends()
	{
		List<object> data = new List<object>();
		foreach (string id in (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			data.Add(new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "id", id.Trim() } } } });
		return Json.Serialize(new Dictionary<string, object> { { "data", data } });
	}

	// With no `to`, the SDK's dialog lets the player pick friends: the ids in FB_INVITE_TO (comma-separated) stand in.
	private static string[] Picked()
	{
		string ids = Environment.GetEnvironmentVariable("FB_INVITE_TO");
		return string.IsNullOrEmpty(ids) ? new string[0] : ids.Split(',');
	}

	private static void Answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null) callback(new FBResult(text, error));
	}

	private static string UserId()
	{
		string id = Environment.GetEnvironmentVariable("FB_USER_ID");
		return string.IsNullOrEmpty(id) ? "100001" : id;
	}

	private static string UserName()
	{
		string name = Environment.GetEnvironmentVariable("FB_USER_NAME");
		return string.IsNullOrEmpty(name) ? "Player" : name;
	}
}

// Stand-in for the Facebook Unity SDK's FB: a sign-in service answering from the tester's JSON file (FB.InputFile), on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook;
using LitJson;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	public static string InputFile = Environment.GetEnvironmentVariable("FB_INPUT");
	public static List<string> ApiCalls = new List<string>();
	public static List<Dictionary<string, object>> AppRequests = new List<Dictionary<string, object>>();
	public static List<Dictionary<string, object>> Feeds = new List<Dictionary<string, object>>();
	public static bool HoldPictures;	// a slow network: picture answers wait while it is set

	static JsonData input;

	public static bool IsLoggedIn { get; private set; }
	public static string AccessToken { get; private set; }
	public static string UserId { get; private set; }
	public static string AppId { get; private set; }

	static string Field(string key) { return input != null && input.ContainsKey(key) ? (string)input[key] : null; }

	static void Load()
	{
		input = !string.IsNullOrEmpty(InputFile) && File.Exists(InputFile) ? JsonMapper.ToObject(File.ReadAllText(InputFile)) : null;
		AppId = Field("app_id");
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null) SdkLoop.Post(() => callback(result));
	}

	/// <summary>
	/// onHideUnity and authResponse are ignored here, while the SDK passes them on to its platform
	/// implementation.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Load();
		if (onInitComplete != null) SdkLoop.Post(() => onInitComplete());
	}

	/// <summary>
	/// scope is ignored and no login dialog is shown; the answer comes only from access_token and
	/// user_id in the input file.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Load();
		IsLoggedIn = Field("access_token") != null;
		AccessToken = Field("access_token");
		UserId = Field("user_id");
		Dictionary<string, object> r = new Dictionary<string, object> { { "is_logged_in", IsLoggedIn }, { "user_id", UserId }, { "access_token", AccessToken } };
		if (!IsLoggedIn) r = new Dictionary<string, object> { { "is_logged_in", false }, { "cancelled", true } };
		Answer(callback, new FBResult(JsonMapper.ToJson(r), IsLoggedIn ? null : "not logged in (cancelled)"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		AccessToken = UserId = null;
	}

	public static void ActivateApp() { ApiCalls.Add("ActivateApp"); }

	static JsonData Graph(string query)
	{
		if (input == null || !input.ContainsKey("graph")) return null;
		JsonData graph = input["graph"];
		string p = query.TrimStart('/');
		int q = p.IndexOf('?');
		string bare = q < 0 ? p : p.Substring(0, q);
		foreach (string path in new string[] { p, bare, bare.StartsWith("me/") ? UserId + bare.Substring(2) : bare })
			foreach (string key in graph.Keys)
				if (key.TrimStart('/') == path) return graph[key];
		return null;
	}

	/// <summary>
	/// formData is ignored and method is only logged, where the SDK sends both with the Graph API
	/// request.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		ApiCalls.Add(method + " " + query);
		JsonData answer = IsLoggedIn ? Graph(query) : null;
		string error = !IsLoggedIn ? "not logged in" : answer == null ? "no Graph answer for " + query : null;
		string path = query.Split('?')[0];
		if (error == null && path.EndsWith("/picture")) SdkLoop.Run(Picture((string)answer, callback));
		else Answer(callback, new FBResult(error == null ? answer.ToJson() : "", error));
	}

	/// <summary>
	/// The WWWForm overload drops the form, where the SDK posts it.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		API(query, method, callback, (Dictionary<string, string>)null);
	}

	static IEnumerator Picture(string file, FacebookDelegate callback)
	{
		while (HoldPictures) yield return null;
		WWW www = new WWW("file://" + Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(InputFile)), file)));
		yield return www;
		if (callback != null) callback(new FBResult("", www.error, www.error == null ? www.texture : null));
	}

	/// <summary>
	/// AppRequest records the request and answers at once, while the SDK shows the request dialog.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		AppRequests.Add(new Dictionary<string, object> { { "message", message }, { "to", to }, { "filters", filters }, { "excludeIds", excludeIds }, { "maxRecipients", maxRecipients }, { "data", data }, { "title", title } });
		Dictionary<string, object> r = new Dictionary<string, object> { { "request", AppRequests.Count.ToString() }, { "to", to ?? new string[0] } };
		Answer(callback, IsLoggedIn ? new FBResult(JsonMapper.ToJson(r)) : new FBResult("", "not logged in"));
	}

	/// <summary>
	/// Feed records the post and answers at once, while the SDK shows the feed dialog.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Feeds.Add(new Dictionary<string, object> { { "toId", toId }, { "link", link }, { "linkName", linkName }, { "linkCaption", linkCaption }, { "linkDescription", linkDescription }, { "picture", picture }, { "mediaSource", mediaSource }, { "actionName", actionName }, { "actionLink", actionLink }, { "reference", reference }, { "properties", properties } });
		Answer(callback, IsLoggedIn ? new FBResult("{\"id\":\"" + UserId + "_" + Feeds.Count + "\"}") : new FBResult("", "not logged in"));
	}
}

public class FBResult
{
	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }
}

public class FBAppRequestsFilterGroup : Dictionary<string, object>
{
	public FBAppRequestsFilterGroup(string name, List<string> filterIds)
	{
		this["name"] = name;
		this["filters"] = filterIds;
	}
}

// Stand-in for the Facebook Unity SDK 6.x (global FB, FBResult): a local player signed in with no network, an empty social graph; posts and requests are printed, recorded and answered done.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST }

    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public string Text { get; }
    public string Error { get; }

    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }
}

public static class FB
{
    /// <summary>Every request, post and event, one line each ("POST me/photos").</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The local player's friends' ids (a test or the player's `invite` line adds them); the request dialog sends to all of them.</summary>
    public static readonly List<string> Friends = new List<string>();

    private static int lastId;

    static FB() => EngineHost.ResetDone += () => { Calls.Clear(); Friends.Clear(); };

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string AppId => "local-app";
    public static string AccessToken => IsLoggedIn ? "local-facebook-token" : string.Empty;

    public static void Init(Action onInitComplete)
    {
        IsInitialized = true;
        onInitComplete?.Invoke();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        Debug.Log("Facebook: sign-in as the local player");
        IsLoggedIn = true;
        callback?.Invoke(new FBResult("{\"user_id\":\"local-player\",\"access_token\":\"" + AccessToken + "\"}"));
    }

    public static void Logout() => IsLoggedIn = false;

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null) => Answer(query, method, callback);

    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData) => Answer(query, method, callback);

    /// <summary>A read answers an empty list (no friends, no objects); a write answers the new object's id.</summary>
    private static void Answer(string query, HttpMethod method, FacebookDelegate callback)
    {
        Calls.Add(method + " " + query);
        callback?.Invoke(new FBResult(method == HttpMethod.GET ? "{\"data\":[]}" : "{\"id\":\"" + ++lastId + "\"}"));
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Debug.Log("Facebook: share dialog, posted to the feed");
        Calls.Add("Feed " + link);
        callback?.Invoke(new FBResult("{\"post_id\":\"" + ++lastId + "\"}"));
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Debug.Log("Facebook: request dialog, \"" + message + "\" sent to " + (Friends.Count == 0 ? "no friends" : string.Join(", ", Friends)));
        Calls.Add("AppRequest " + message);
        callback?.Invoke(new FBResult("{\"request\":\"" + ++lastId + "\",\"to\":[" + string.Join(",", Friends.ConvertAll(f => "\"" + f + "\"")) + "]}"));
    }

    public static void ActivateApp() => Calls.Add("ActivateApp");

    /// <summary>The app was never opened from a link, so the deep link is empty.</summary>
    public static void GetDeepLink(FacebookDelegate callback) => callback?.Invoke(new FBResult(string.Empty));

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) => Calls.Add("LogEvent " + logEvent);

        public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null) => Calls.Add("LogPurchase " + logPurchase + " " + currency);
    }
}

// Stand-in for the OneSignal push SDK: calls are recorded; the device is registered for push (a local token) but no push ever arrives.
using System;
using System.Collections.Generic;

public static class OneSignal
{
    /// <summary>Every call, one line each ("SendTag level_3=True").</summary>
    public static readonly List<string> Calls = new List<string>();

    static OneSignal() => UnityEngine.EngineHost.ResetDone += Calls.Clear;

    public static void Init(string appId, string googleProjectNumber, Action<string, Dictionary<string, object>, bool> notificationReceived) => Calls.Add("Init " + appId);

    /// <summary>Answers the device's player id and its push token.</summary>
    public static void GetIdsAvailable(Action<string, string> idsAvailable)
    {
        Calls.Add("GetIdsAvailable");
        idsAvailable?.Invoke("local-player", "local-push-token");
    }

    public static void SendTag(string key, string value) => Calls.Add("SendTag " + key + "=" + value);

    public static void SendPurchase(double amount) => Calls.Add("SendPurchase " + amount);
}

// Stand-in for the AppsFlyer attribution SDK: calls are recorded; the launch answers the conversion data of an organic install (no campaign to report).
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Every call, one line each ("trackAppLaunch").</summary>
    public static readonly List<string> Calls = new List<string>();

    private static string conversionObject, conversionMethod;

    public static void setAppsFlyerKey(string key) => Calls.Add("setAppsFlyerKey " + key);
    public static void setCurrencyCode(string currencyCode) => Calls.Add("setCurrencyCode " + currencyCode);
    public static void setIsDebug(bool isDebug) => Calls.Add("setIsDebug " + isDebug);

    public static void loadConversionData(string callbackObject, string callbackMethod)
    {
        Calls.Add("loadConversionData " + callbackObject + "." + callbackMethod);
        conversionObject = callbackObject;
        conversionMethod = callbackMethod;
    }

    /// <summary>Sends the conversion data to the object and method loadConversionData named.</summary>
    public static void trackAppLaunch()
    {
        Calls.Add("trackAppLaunch");
        if (conversionObject != null)
            GameObject.Find(conversionObject)?.SendMessage(conversionMethod, "{\"af_status\":\"Organic\"}", SendMessageOptions.DontRequireReceiver);
    }
}

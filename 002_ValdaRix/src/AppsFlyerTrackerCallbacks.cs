// Stands in for the AppsFlyer plugin's callbacks object; it lives with the game because its OnGotReferrer carries the game's ReferrerModel.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ValdaRix.Models;
using ValdaRix.Singletons;

/// <summary>
/// The object AppsFlyer answers by name (its name is handed to AppsFlyer.loadConversionData): the
/// install's conversion data is turned into the referrer the session is started with.
/// </summary>
public class AppsFlyerTrackerCallbacks : CodeGeneratedSingleton
{
    public event Action<ReferrerModel> OnGotReferrer;
    public event Action<string> OnGotDataError;
    public event Action<string> OnGotAttribution;
    public event Action<string> OnGotAttributionError;

    protected override bool DontDestroySingleton
    {
        get
        {
            return true;
        }
    }

    public static AppsFlyerTrackerCallbacks Instance
    {
        get
        {
            return GetSynchronousCodeGeneratedInstance<AppsFlyerTrackerCallbacks>();
        }
    }

    /// <summary>
    /// An organic install carries no campaign fields, so its referrer has them all null.
    /// </summary>
    public void didReceiveConversionData(string conversionData)
    {
        var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(conversionData) ?? new Dictionary<string, string>();
        Func<string, string> field = key => data.ContainsKey(key) ? data[key] : null;

        if (OnGotReferrer != null)
        {
            OnGotReferrer(new ReferrerModel { mediaSource = field("media_source"), campaign = field("campaign"), adSet = field("af_adset"), ad = field("af_ad") });
        }
    }
}

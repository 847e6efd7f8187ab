// Stand-in for the Lootsie rewards SDK: init answers success to the given GameObject, the SDK is enabled, each call appends a line to messageLog.
using UnityEngine;

public class Lootsie
{
    public static readonly Lootsie instance = new Lootsie();

    /// <summary>What the SDK did, one line per call.</summary>
    public static string messageLog = string.Empty;

    internal static GameObject callbackObject;
    private bool sdkEnabled;

    public bool getSdkEnabled() => sdkEnabled;

    /// <summary>A reset engine (tests) starts the SDK afresh: not initialised, nothing logged.</summary>
    static Lootsie() => EngineHost.ResetDone += () => { messageLog = string.Empty; callbackObject = null; instance.sdkEnabled = false; };

    /// <summary>Runs the init sequence: the settings answer (onGetSettingsSuccess), then onLootsieInitSuccess, both sent to the given object.</summary>
    public static void init(string appKey, GameObject callbackGameObject)
    {
        Log("init " + appKey);
        callbackObject = callbackGameObject;
        instance.sdkEnabled = true;
        Lootsie_Sequences_InitSequence.GetSettings();
        callbackObject.SendMessage("onLootsieInitSuccess", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The rewards page is Lootsie's own UI: it prints a line.</summary>
    public static void ShowRewardsPage()
    {
        Log("ShowRewardsPage");
        Debug.Log("Lootsie: rewards page");
    }

    public static void ShowAchievementsPage()
    {
        Log("ShowAchievementsPage");
        Debug.Log("Lootsie: achievements page");
    }

    public static void AchievementReached(string achievementId) => Log("AchievementReached " + achievementId);
    public static void PostUserAchievements() => Log("PostUserAchievements");
    public static void PostUserSessionEmail() => Log("PostUserSessionEmail");
    public static void Reset() => Log("Reset");

    internal static void Log(string line) => messageLog += line + "\n";
}

/// <summary>The SDK's request sequences; each call is answered done and logged.</summary>
public static class Lootsie_Sequences_InitSequence
{
    public static void GetSettings()
    {
        Lootsie.Log("GetSettings");
        if (Lootsie.callbackObject != null)
            Lootsie.callbackObject.SendMessage("onGetSettingsSuccess", "{\"sdk_enabled\":" + (Lootsie.instance.getSdkEnabled() ? "true" : "false") + "}", SendMessageOptions.DontRequireReceiver);
    }

    public static void GetSession() => Lootsie.Log("GetSession");
    public static void PostUserSessionGuest() => Lootsie.Log("PostUserSessionGuest");
    public static void GetApp() => Lootsie.Log("GetApp");
    public static void GetUserAchievements() => Lootsie.Log("GetUserAchievements");
    public static void GetUserReward() => Lootsie.Log("GetUserReward");
    public static void GetLocation() => Lootsie.Log("GetLocation");
    public static void GetUserAccount() => Lootsie.Log("GetUserAccount");
    public static void GetCountryCode() => Lootsie.Log("GetCountryCode");
}

public class LootsieDataManager
{
    public class Achievement { }
}

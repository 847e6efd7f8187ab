// Stand-in for the GameCenter achievement-reporter plugin: progress is printed, recorded and answered done.
using System;
using System.Collections.Generic;

public static class GKAchievementReporter
{
    /// <summary>Every report, one line each ("achievement_id 100").</summary>
    public static readonly List<string> Reports = new List<string>();

    static GKAchievementReporter() => UnityEngine.EngineHost.ResetDone += Reports.Clear;

    public static void ReportProgress(string achievementId, double percent, Action<bool> callback)
    {
        UnityEngine.Debug.Log("GameCenter achievements: " + achievementId + " reported at " + percent + "%");
        Reports.Add(achievementId + " " + percent);
        callback?.Invoke(true);
    }
}

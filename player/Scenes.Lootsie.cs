// The scene table's Lootsie SDK test screen: the screen with its log text and one button per onClick_ method, beside the SDK's GUI pages.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string LootsieTest = "LootsieTest";

    private static void BuildLootsieTest()
    {
        var canvas = Object("Canvas").transform;
        var screen = Add<LootsieUnityNative_UISDKTest>("LootsieTest", canvas);
        screen.textUI = Add<Text>("Log", screen.transform);
        // The inspector's listeners: each button named after the onClick_ method it calls.
        foreach (var m in typeof(LootsieUnityNative_UISDKTest).GetMethods().Where(m => m.Name.StartsWith("onClick_")))
            Button(m.Name.Substring("onClick_".Length), screen.transform, (UnityAction)m.CreateDelegate(typeof(UnityAction), screen));
        var page = Add<LootsieGui_BaseAchievementsPage>("AchievementsPage", canvas);
        Button("Show", page.transform, page.ShowAchievementsPage);
        Button("Hide", page.transform, page.HideAchievementsPage);
        Add<LootsieGui_BaseInGameHook>("InGameHook", canvas);
    }
}

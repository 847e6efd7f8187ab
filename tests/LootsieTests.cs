/*
 * Checks the Lootsie rewards integration in two scenes. From the main menu, it checks that the SDK
 * is enabled, that the rewards button reaches the SDK and that an unlocked achievement is
 * forwarded to it. On the SDK's test screen, it checks that two buttons log their call sequences
 * and that ClearLog empties the log.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Lootsie rewards button in the menu, achievements passed on.</summary>
public class LootsieMenuTests : GameTest
{
    public LootsieMenuTests() : base(Scenes.MainMenu, 60) { }

    [Fact]
    public void MenuInitialisesLootsieShowsItsButtonAndPassesOnAchievements()
    {
        Assert.True(Lootsie.instance.getSdkEnabled());
        Type("click Canvas/SocialPlatformRoot/LootsieButton");
        Assert.Contains("ShowRewardsPage", Lootsie.messageLog);
        Root<SocialPlatformRootViewModel>("SocialPlatformRoot").UnlockAchievement.Execute(AchievementID.FirstWin);
        // Two frames run before the check, so the forwarded achievement has time to reach the
        // message log.
        Type("frames 2");
        Assert.Contains("AchievementReached FirstWin", Lootsie.messageLog);
    }
}

/// <summary>The SDK test screen as a scene of its own.</summary>
public class LootsieTestScreenTests : GameTest
{
    public LootsieTestScreenTests() : base(Scenes.LootsieTest, 2) { }

    [Fact]
    public void ButtonsCallTheirSequencesAndTheScreenShowsTheLog()
    {
        Type("click Canvas/LootsieTest/GetSession", "click Canvas/AchievementsPage/Show");
        Assert.Equal("init YOUR_APP_KEY\nGetSettings\nGetSession\nGetUserAchievements\n", Find("Canvas/LootsieTest/Log").GetComponent<Text>().text);
        Type("click Canvas/LootsieTest/ClearLog");
        Assert.Equal("", Find("Canvas/LootsieTest/Log").GetComponent<Text>().text);
    }
}

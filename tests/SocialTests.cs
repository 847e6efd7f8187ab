using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : GameTest
{
    private static string Token => PlayerPrefs.GetString("obvador_token");

    private static int ServerCurrency => (int)GameServer.Server.GetUser(Token)["UserData"]["Currency"];

    private static string SourceFile([CallerFilePath] string path = null) => path;

    private static string Text(string path) => Find(path).GetComponent<Text>().text;

    private static bool Shown(string text) => UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text == text);

    [Fact]
    public void FacebookLoginAcceptsInvitesRewardsThemAndSendsInvites()
    {
        // J18: a Facebook request to this player, from "Dana", counted (as test data) for this player's own invites too.
        GameServer.Server.FacebookRequests.Add(("local-facebook-token", "Dana", Token));
        FB.Friends.AddRange(new[] { "friend-1", "friend-2" });
        var before = ThisObvador.Instance.CurrencyBalance;
        var facebook = Root<FacebookRootViewModel>("FacebookRoot");

        Type("click Canvas/Main/FacebookButton", "click Canvas/FacebookRoot/LoginButton", "frames 30");

        Assert.True(FB.IsLoggedIn);
        Assert.Equal(1, facebook.AcceptedInvites);
        Assert.Equal("Accepted Invites: 1", Text("Canvas/FacebookRoot/AcceptedInvites"));
        // 10000 for accepting Dana's invitation, 10000 for the friend who accepted this player's.
        Assert.Equal(before + 20000, ThisObvador.Instance.CurrencyBalance);
        Assert.Equal(before + 20000, ServerCurrency);
        Assert.Empty(GameServer.Server.FacebookRequests);

        Type("click Canvas/FacebookRoot/InviteButton", "click Canvas/FacebookRoot/ShareButton", "click Canvas/FacebookRoot/LogoutButton");
        Assert.Equal(2, facebook.SentInvites);
        Assert.Contains("Feed ", FB.Calls);
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void QuestIsAcceptedCompletedByKillsAndItsMilestoneRewarded()
    {
        // J22: a Play Games quest of three kills, worth 300 crystals.
        var quests = PlayGamesPlatform.Instance.Quests;
        quests.Offered.Add(new Quest("q1", "Hunter", "YOUR_PLAY_GAMES_KILL_EVENT_ID", 3, "{\"Currencies\":300}"));
        var before = ThisObvador.Instance.CurrencyBalance;

        Type("click Canvas/SocialPlatformRoot/QuestsButton", "frames 10");
        Assert.Contains(GameServer.Server.AppManCalls, c => c.StartsWith("POST users/report/ShowQuests"));
        Assert.Equal(MilestoneState.NotCompleted, quests.Offered[0].State);
        Assert.True(Shown("Accepted quest: Hunter"));

        // Not completed yet: the quest list offers nothing to claim.
        Type("click Canvas/SocialPlatformRoot/QuestsButton");
        Assert.Equal(before, ThisObvador.Instance.CurrencyBalance);

        for (var i = 0; i < 3; i++) ThisObvador.Instance.ReportEvent("Kill");
        Type("click Canvas/SocialPlatformRoot/QuestsButton");
        Assert.Equal(MilestoneState.Claimed, quests.Offered[0].State);
        Assert.Equal(before + 300, ThisObvador.Instance.CurrencyBalance);
        Assert.True(Shown("Hunter: Completed!\nYour reward is 300 crystals"));
    }

    private static GameRootViewModel GameRoot => Root<GameRootViewModel>("GameRoot");

    /// <summary>A new user's level 1, from the menu's Play, up to play.</summary>
    private static void PlayFirstLevel()
    {
        GameSessionStats.LevelStreak = 0;
        Type("click Canvas/Main/PlayButton", "seconds 5", "seconds 1.5");
        Assert.IsType<Playing>(GameRoot.GameState);
    }

    private static void ShootDown(params EnemyViewModel[] enemies)
    {
        foreach (var enemy in enemies) enemy.GetHit.Execute(enemy.Ship.MaxHealth);
    }

    [Fact]
    public void ShareFromTheUnlockedItemsScreenPostsThroughEachProvider()
    {
        // J19: level 1 won, its unlocked items shown with their share panel.
        PlayFirstLevel();
        ShootDown(GameRoot.Enemies.ToArray());
        Type("seconds 0.6");
        Type("click Canvas/UnlockedItems/Share/TwitterShare/Button", "click Canvas/UnlockedItems/Share/FacebookShare/Button");
        Assert.Equal(new[] { "TWITTER UPDATE_STATUS: I'm playing FireLiner!", "FACEBOOK UPLOAD_IMAGE: I'm playing FireLiner!" }, Soomla.Profile.SoomlaProfile.Posts);
        Assert.Contains(GameServer.Server.AppManCalls, c => c.StartsWith("POST users/report/TWITTER_UPDATE_STATUS"));
    }

    [Fact]
    public void KillsCloseTogetherUnlockTheMultiKillAchievements()
    {
        // J20: three enemies shot down 0.2 s apart are a double and a triple kill, reported 2 s later.
        PlayFirstLevel();
        var enemies = GameRoot.Enemies.ToArray();
        ShootDown(enemies[0]);
        Type("seconds 0.2");
        ShootDown(enemies[1]);
        Type("seconds 0.2");
        ShootDown(enemies[2]);
        Type("seconds 2");
        var unlocked = ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs;
        Assert.Contains(AchievementID.DoubleKill.Name, unlocked);
        Assert.Contains(AchievementID.TripleKill.Name, unlocked);
        Assert.Contains("TripleKill 100", GKAchievementReporter.Reports);
    }

    [Fact]
    public void SignOutThenAchievementsAskForSignInAgain()
    {
        // J23, and the sign-in the achievements and leaderboards screens ask for (J20, J21).
        Type("click Canvas/SocialPlatformRoot/SignOutButton");
        Assert.False(Social.localUser.authenticated);

        Type("click Canvas/SocialPlatformRoot/AchievementsButton", "click Canvas/SocialPlatformRoot/LeaderboardButton");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void OtherGamesWithNoneShowsNoGames()
    {
        // J25 with game data that has no CrossPromotion.
        Type("click Canvas/Main/OtherGamesButton", "frames 10");
        Assert.Equal("No Games", Text("Canvas/FireLinerPopUp/Title"));
        Assert.Equal(0, Find("Canvas/FireLinerCrossPromotionPopUp/ItemsRect").transform.childCount);
    }

    [Fact]
    public void OtherGamesListsEachGameButThisOneAndOpensItsStore()
    {
        // J25 with game data that has CrossPromotion: images that cannot be loaded stay blank.
        var data = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(SourceFile()), "../002_ValdaRix/data/game_data.json")));
        JObject Game(string name) => new JObject { ["Title"] = name, ["ImageUrl"] = "http://127.0.0.1:1/" + name + ".png",
            ["PlayStoreUrl"] = "https://play.google.com/store/apps/details?id=" + name, ["AppStoreUrl"] = "https://itunes.apple.com/app/" + name };
        data["CrossPromotion"] = new JObject { ["tankim"] = Game("tankim"), ["rockets"] = Game("rockets"), ["comets"] = Game("comets") };
        var path = Path.GetTempFileName();
        File.WriteAllText(path, data.ToString());
        global::Game.Start(Scenes.MainMenu, gameDataPath: path);
        EngineHost.Run(60);

        Type("click Canvas/Main/OtherGamesButton", "frames 10");
        var items = Find("Canvas/FireLinerCrossPromotionPopUp/ItemsRect").transform;
        Assert.Equal(new[] { "comets", "rockets" }, Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i).name).OrderBy(n => n));
        Assert.Null(Find("Canvas/FireLinerCrossPromotionPopUp/ItemsRect/rockets/Image").GetComponent<Image>().sprite);
        Assert.Null(Find("Canvas/FireLinerPopUp"));

        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Type("click Canvas/FireLinerCrossPromotionPopUp/ItemsRect/rockets"); }
        finally { Console.SetOut(console); File.Delete(path); }
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=rockets", output.ToString());
    }

    [Fact]
    public void MuteIsKeptAndSoundsPlay()
    {
        // J26: the mute toggle pauses the listener and is remembered; sounds play on their sources.
        Type("click Canvas/Main/Mute");
        Assert.True(AudioListener.pause);
        Assert.Equal(7, PlayerPrefs.GetInt("mute"));
        Assert.False(Find("Canvas/Main/Mute/Unmuted").GetComponent<Image>().enabled);

        EngineHost.LoadScene(Scenes.MainMenu, false);
        EngineHost.Run(60);
        Assert.True(AudioListener.pause);
        Assert.True(Find("Canvas/Main/Mute").GetComponent<Toggle>().isOn);

        Type("click Canvas/Main/Mute", "click Canvas/Main/PlayButton", "frames 5");
        Assert.False(AudioListener.pause);
        Assert.Equal("PlayButton", AudioPlayer.Instance.PlayButton.lastOneShot.name);
    }
}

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
        // A Facebook request to this player counted (as test data) for this player's own invites, then friend Dana's, typed.
        GameServer.Server.FacebookRequests.Add(("local-facebook-token", "Sam", Token));
        Type("invite Dana");
        var before = ThisObvador.Instance.CurrencyBalance;
        var facebook = Root<FacebookRootViewModel>("FacebookRoot");

        // The panel shows on its button only, and Back hides it.
        Assert.Null(Find("Canvas/FacebookRoot"));
        Type("click Canvas/Main/FacebookButton", "key Escape", "frames 2");
        Assert.Null(Find("Canvas/FacebookRoot"));
        Type("click Canvas/Main/FacebookButton", "click Canvas/FacebookRoot/LoginButton", "frames 30");

        Assert.True(FB.IsLoggedIn);
        Assert.True(Shown("Thank you for accepting Dana's invitation! Your reward is 10,000 crystals."));
        Assert.Equal(1, facebook.AcceptedInvites);
        Assert.Equal("Accepted Invites: 1", Text("Canvas/FacebookRoot/AcceptedInvites"));
        // 10000 for accepting Dana's invitation, 10000 for the friend who accepted this player's.
        Assert.Equal(before + 20000, ThisObvador.Instance.CurrencyBalance);
        Assert.Equal(before + 20000, ServerCurrency);
        Assert.Empty(GameServer.Server.FacebookRequests);

        Type("click Canvas/FacebookRoot/InviteButton", "click Canvas/FacebookRoot/ShareButton", "click Canvas/FacebookRoot/LogoutButton");
        Assert.Equal(1, facebook.SentInvites);
        Assert.Contains("Feed ", FB.Calls);
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void QuestIsAcceptedCompletedByKillsAndItsMilestoneRewarded()
    {
        // Play Games offers a quest of three kills, worth 300 crystals.
        var quests = PlayGamesPlatform.Instance.Quests;
        Type("quest Hunter 3 300");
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
        // Level 1 won, its unlocked items shown with their share panel.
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
        // Three enemies shot down 0.2 s apart are a double and a triple kill, reported 2 s later.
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
        // Signing out of Play Games, and the sign-in the achievements and leaderboards screens ask for.
        Type("click Canvas/SocialPlatformRoot/SignOutButton");
        Assert.False(Social.localUser.authenticated);

        Type("click Canvas/SocialPlatformRoot/AchievementsButton", "click Canvas/SocialPlatformRoot/LeaderboardButton");
        Assert.True(Social.localUser.authenticated);
    }

    /// <summary>Starts the menu again on the game data file as changed.</summary>
    private static void StartWithGameData(Action<JObject> change)
    {
        var data = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(SourceFile()), "../002_ValdaRix/data/game_data.json")));
        change(data);
        var path = Path.GetTempFileName();
        File.WriteAllText(path, data.ToString());
        try { global::Game.Start(Scenes.MainMenu, gameDataPath: path); }
        finally { File.Delete(path); }
        EngineHost.Run(60);
    }

    [Fact]
    public void OtherGamesWithNoneShowsNoGamesAndTheCloseButtonsDismiss()
    {
        // Other games, with game data that has no CrossPromotion.
        StartWithGameData(data => data.Remove("CrossPromotion"));
        Type("click Canvas/Main/OtherGamesButton", "frames 10");
        Assert.Equal("No Games", Text("Canvas/FireLinerPopUp/Title"));
        Assert.Equal(0, Find("Canvas/FireLinerCrossPromotionPopUp/ItemsRect").transform.childCount);

        // OK, then the list's close button (it has no action of its own), dismiss both.
        Type("click Canvas/FireLinerPopUp/YesButton", "frames 30", "click Canvas/FireLinerCrossPromotionPopUp/CancelButton", "frames 30");
        Assert.Null(Find("Canvas/FireLinerPopUp"));
        Assert.Null(Find("Canvas/FireLinerCrossPromotionPopUp"));
    }

    [Fact]
    public void OtherGamesListsEachGameButThisOneAndOpensItsStore()
    {
        // Other games, with the game data's two games and an entry for this game itself: entries with no image stay blank.
        StartWithGameData(data => data["CrossPromotion"]["tankim"] = new JObject { ["PlayStoreUrl"] = "https://play.google.com/store/apps/details?id=com.example.tankim" });

        Type("click Canvas/Main/OtherGamesButton", "frames 10");
        var items = Find("Canvas/FireLinerCrossPromotionPopUp/ItemsRect").transform;
        Assert.Equal(new[] { "moonminer", "stargate" }, Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i).name).OrderBy(n => n));
        Assert.Null(Find("Canvas/FireLinerCrossPromotionPopUp/ItemsRect/stargate/Image").GetComponent<Image>().sprite);
        Assert.Null(Find("Canvas/FireLinerPopUp"));

        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Type("click Canvas/FireLinerCrossPromotionPopUp/ItemsRect/stargate"); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.stargate", output.ToString());
    }

    [Fact]
    public void MuteIsKeptAndSoundsPlay()
    {
        // The mute toggle pauses the listener and is remembered; sounds play on their sources.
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

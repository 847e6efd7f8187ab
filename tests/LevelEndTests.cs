using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level's end and party mode, played from the menu through typed input.</summary>
public class LevelEndTests : GameTest
{
    // The level streak is a static of the game's: it outlives the engine's reset between tests.
    public LevelEndTests() => GameSessionStats.LevelStreak = 0;

    private static GameRootViewModel GameRoot => Root<GameRootViewModel>("GameRoot");

    private static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    private static string[] Unlocked => GameRoot.UnlockedItems.Select(i => i.ItemId).ToArray();

    /// <summary>The menu's Play starts a new user's level 1; the countdown ends in play.</summary>
    private static void PlayFirstLevel()
    {
        Type("click Canvas/Main/PlayButton", "seconds 5");
        Assert.IsType<Playing>(GameRoot.GameState);
    }

    /// <summary>
    /// Stands in for shooting the level's enemies down: once they have all come in, each one the
    /// ship has not shot yet takes a deadly hit through its own GetHit command; then the
    /// half-second completion check runs.
    /// </summary>
    private static void ShootDownTheEnemies()
    {
        Type("seconds 1.3");
        foreach (var enemy in GameRoot.Enemies.ToArray()) enemy.GetHit.Execute(enemy.Ship.MaxHealth);
        Type("seconds 0.6");
    }

    private static void ShootDownThePlayers()
    {
        foreach (var player in GameRoot.Players.ToArray()) player.GetHit.Execute(player.Ship.MaxHealth);
    }

    /// <summary>Levels 1 to 3, continuing past the unlocked items of levels 1 and 3.</summary>
    private static void CompleteTheFirstSeries()
    {
        PlayFirstLevel();
        ShootDownTheEnemies();
        Assert.Equal(new[] { "Cruiser", "SpartanLaser" }, Unlocked);
        Type("click Canvas/UnlockedItems/ContinueButton", "seconds 5");
        ShootDownTheEnemies();
        // Nothing unlocks at level 2: level 3 starts at once, from inside level 2's completion.
        Assert.Equal(3, GameRoot.CurrentLevelNumber);
        Type("seconds 5");
        Assert.IsType<Playing>(GameRoot.GameState);
        ShootDownTheEnemies();
        // Every third level waits 3 s for its big message.
        Assert.Empty(Unlocked);
        Type("seconds 3");
    }

    [Fact]
    public void CompletedLevelsUnlockTheirItemsAndTheThirdSavesTheCheckpoint()
    {
        CompleteTheFirstSeries();
        Assert.Equal(new[] { "Destroyer" }, Unlocked);
        Assert.Equal(3, GameSessionStats.LevelStreak);
        // Checkpoint 3 stores level 4.
        Assert.Equal(4, ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel);
    }

    [Fact]
    public void UnlockedItemsScreenShowsTheItemsAndItsContinueStartsTheNextLevel()
    {
        PlayFirstLevel();
        ShootDownTheEnemies();
        var shown = Game.Show("Canvas/UnlockedItems");
        Assert.Contains("\"Cruiser\"", shown);
        Assert.Contains("\"Spartan Laser\"", shown);
        // The items are shown only: no buy button, as their models have no commands.
        Assert.DoesNotContain("BuyButton", shown);
        Type("click Canvas/UnlockedItems/ContinueButton", "frames 1");
        Assert.Null(Find("Canvas/UnlockedItems"));
        Assert.Empty(Unlocked);
        Assert.Equal(2, GameRoot.CurrentLevelNumber);
        Assert.IsType<Countdown>(GameRoot.GameState);
    }

    [Fact]
    public void ThirdLevelWinsTheSeriesReportsAchievementsAndScoresAndSyncsTheUser()
    {
        CompleteTheFirstSeries();
        Type("click Canvas/UnlockedItems/ContinueButton", "frames 10");
        Assert.IsType<GameWon>(GameRoot.GameState);
        Assert.Equal("STAGE COMPLETED!", TextOf("Canvas/StageCompleted/Title"));
        Assert.Contains(AchievementID.FirstWin.Name, ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs);
        Assert.Contains("YOUR_LEVEL_LEADERBOARD_ID 3", PlayGamesPlatform.Instance.Scores);
        Assert.Equal(4, (int)GameServer.Server.Users.Single()["UserData"]["CurrentLevel"]);
        Type("click Canvas/StageCompleted/ContinueButton", "frames 1");
        Assert.Equal(4, GameRoot.CurrentLevelNumber);
        Assert.IsType<Countdown>(GameRoot.GameState);
    }

    [Fact]
    public void ATripleKillUnlocksTripleKillForAUserWhoAlreadyHoldsDoubleKill()
    {
        ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs.Add(AchievementID.DoubleKill.Name);
        PlayFirstLevel();
        // Three enemies shot down a tenth of a second apart; the kill achievements are looked at 2 s later.
        Type("seconds 1.3");
        foreach (var enemy in GameRoot.Enemies.Take(3).ToArray()) { enemy.GetHit.Execute(enemy.Ship.MaxHealth); Type("frames 6"); }
        Type("seconds 2");
        Assert.Contains(AchievementID.TripleKill.Name, ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs);
    }

    [Fact]
    public void EnemiesShotDownInTheSameFrameEachCountTowardsTheMultiKills()
    {
        PlayFirstLevel();
        ShootDownTheEnemies();
        Type("seconds 2");
        Assert.Contains(AchievementID.TripleKill.Name, ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs);
    }

    [Fact]
    public void LosingShowsTheGameOverStatsAndItsQuitReturnsToTheMenu()
    {
        PlayFirstLevel();
        Type("seconds 1.5");
        var enemy = GameRoot.Enemies[0];
        enemy.GetHit.Execute(enemy.Ship.MaxHealth);
        ShootDownThePlayers();
        Type("seconds 1.1");
        Assert.IsType<GameOver>(GameRoot.GameState);
        Assert.Equal("LEVEL 1 FAILED!", TextOf("Canvas/GameOver/Title"));
        Assert.Equal("1", TextOf("Canvas/GameOver/EnemiesKilled"));
        Type("click Canvas/GameOver/QuitButton", "frames 10");
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
        Assert.NotNull(Find("Canvas/Main/PlayButton"));
    }

    [Fact]
    public void PauseStopsTimeItsCancelResumesAndItsQuitReturnsToTheMenu()
    {
        PlayFirstLevel();
        Type("click Canvas/PauseButton", "seconds 1");
        Assert.IsType<Paused>(GameRoot.GameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("<b>1</b>", TextOf("Canvas/PauseMenu/Level"));
        // Escape is the "Cancel" button, as Unity's default input settings bind it.
        Type("key Escape");
        Assert.IsType<Playing>(GameRoot.GameState);
        Assert.Null(Find("Canvas/PauseMenu"));
        Type("seconds 3");
        Assert.Equal(1f, Time.timeScale);
        // Quit while the pause still eases time down: the easing must not go on in the menu.
        Type("click Canvas/PauseButton", "frames 10", "click Canvas/PauseMenu/QuitButton", "seconds 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
        Assert.NotNull(Find("Canvas/Main/PlayButton"));
    }

    [Fact]
    public void RetryRestartsTheLevelWithNewPlayersAndEnemies()
    {
        PlayFirstLevel();
        // Lost with a streak running: the retry first plays an ad (the stand-in's finishes at once).
        GameSessionStats.LevelStreak = 1;
        var firstEnemies = GameRoot.CurrentLevel.Enemies.ToArray();
        ShootDownThePlayers();
        Type("seconds 1.1", "click Canvas/GameOver/RetryButton", "frames 10");
        Assert.Contains(GameServer.Server.AppManCalls, c => c.StartsWith("POST users/report/ShowAdToRetry"));
        Assert.Equal(0, GameSessionStats.LevelStreak);
        Assert.IsType<Countdown>(GameRoot.GameState);
        Assert.Null(Find("Canvas/GameOver"));
        Assert.Empty(GameRoot.Players);
        Assert.Equal(1, GameRoot.CurrentLevelNumber);
        Assert.DoesNotContain(GameRoot.CurrentLevel.Enemies, firstEnemies.Contains);
        Type("seconds 5");
        Assert.IsType<Playing>(GameRoot.GameState);
        Assert.Single(GameRoot.Players);
    }

    [Fact]
    public void PartyModePutsEachGamepadPlayerInItsOwnGroupRevivesTheDeadAndEndsAtTheKillLimit()
    {
        Type("joysticks 2", "click Canvas/Main/PlayButton", "frames 60", "click Canvas/Play/PlayButtons/PartyModeButton", "seconds 1");
        Assert.Equal(Scenes.PartyMode, Application.loadedLevelName);
        Assert.Equal("PARTY MODE!!!", TextOf("Canvas/Countdown/Level/LevelLabel"));
        Type("seconds 4");
        Assert.True(GameRoot.IsPartyMode);
        Assert.Equal(new[] { 1, 2 }, GameRoot.Players.Select(p => p.Group).ToArray());
        Assert.Empty(GameRoot.Enemies);
        var first = GameRoot.Players[0];
        first.GetHit.Execute(first.Ship.MaxHealth);
        Assert.True(first.IsTargeterDead);
        Type("seconds 1.1");
        Assert.False(first.IsTargeterDead);
        Assert.Equal(first.Ship.MaxHealth, first.Ship.Health);
        Assert.IsType<Playing>(GameRoot.GameState);
        // The revived player aims at its rival again.
        Type("seconds 1");
        Assert.Same(GameRoot.Players[1], first.Target);

        // The kill that brings a player to the scene's kill limit (10) wins the match: the survivor is named.
        var second = GameRoot.Players[1];
        second.Kills = 9;
        first.LastHitter = second;
        first.GetHit.Execute(first.Ship.MaxHealth);
        Assert.IsType<GameWon>(GameRoot.GameState);
        Assert.Equal("Player 2", TextOf("Canvas/GameWon/Winner"));
        Assert.Equal("10", TextOf("Canvas/GameWon/PlayerKills/PlayerKillsRow[2]/KillsLabel"));
    }

    [Fact]
    public void APartyMatchEndsWhenItsTimeLimitRunsOut()
    {
        Type("joysticks 2", "click Canvas/Main/PlayButton", "frames 60", "click Canvas/Play/PlayButtons/PartyModeButton", "seconds 1");
        GameRoot.PartyModeKillLimit = 1000;
        GameRoot.PartyModeTimeLimit = 5;
        // "GO!" comes 3 s in; the time limit counts from there.
        Type("seconds 6.8");
        Assert.IsType<Playing>(GameRoot.GameState);
        Type("seconds 0.4");
        Assert.IsType<GameWon>(GameRoot.GameState);
        Assert.StartsWith("Player ", TextOf("Canvas/GameWon/Winner"));
    }
}

/// <summary>The game scene started by itself (`-- Targeting`, after the log-in): no menu, so no social platform root.</summary>
public class TargetingStartLevelEndTests : GameTest
{
    public TargetingStartLevelEndTests() : base(LogInThen(Scenes.Targeting), 300)
    {
        Scenes.AfterLogin = Scenes.MainMenu;
        GameSessionStats.LevelStreak = 0;
    }

    private static string LogInThen(string scene)
    {
        Scenes.AfterLogin = scene;
        return Scenes.Login;
    }

    private static GameRootViewModel GameRoot => Root<GameRootViewModel>("GameRoot");

    [Fact]
    public void TheSeriesIsWonWithoutASocialPlatformRoot()
    {
        var log = "";
        Assert.IsType<Playing>(GameRoot.GameState);
        for (var level = 1; level <= 3; level++)
        {
            Assert.Equal(level, GameRoot.CurrentLevelNumber);
            Type("seconds 1.3");
            foreach (var enemy in GameRoot.Enemies.ToArray()) enemy.GetHit.Execute(enemy.Ship.MaxHealth);
            log += Logged("seconds 4");
            if (GameRoot.UnlockedItems.Count > 0) Type("click Canvas/UnlockedItems/ContinueButton");
            log += Logged("seconds 5");
        }
        Assert.IsType<GameWon>(GameRoot.GameState);
        Assert.DoesNotContain("Exception", log);
        Assert.Contains(GameServer.Server.AppManCalls, c => c.StartsWith("POST users/report/LevelSeriesCompleted"));
    }
}

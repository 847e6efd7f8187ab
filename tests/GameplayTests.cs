using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level select and the level played, from the menu through typed input and frames.</summary>
public class GameplayTests : GameTest
{
    private static GameRootViewModel GameRoot => Root<GameRootViewModel>("GameRoot");

    private static PlayerViewModel Player => GameRoot.Players.Single();

    private static TargeterView ViewOf(TargeterViewModel targeter) =>
        Object.FindObjectsOfType<TargeterView>().Single(v => v.Targeter == targeter);

    private static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    /// <summary>A new user's Play goes straight into level 1; the countdown's "GO!" comes 3 s in.</summary>
    private static void PlayFirstLevel(float seconds) => Type("click Canvas/Main/PlayButton", "seconds " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

    [Fact]
    public void TheLevelListOffersTheCurrentLevelAndTheThreeBelowAndAClickStartsTheLevel()
    {
        ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel = 5;
        Type("click Canvas/Main/PlayButton", "seconds 1");

        var levels = Root<LevelsRootViewModel>("LevelsRoot").Levels;
        Assert.Equal(Enumerable.Range(1, 104), levels.Select(l => l.LevelNumber));
        bool Playable(int n) => Find("Canvas/Play/Levels/Scroll/Grid/Level[" + n + "]").GetComponent<Button>().interactable;
        Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(1, 104).Where(Playable));

        Type("click Canvas/Play/Levels/Scroll/Grid/Level[4]", "seconds 1");
        Assert.Equal(Scenes.Targeting, Application.loadedLevelName);
        Assert.Equal(4, GameRoot.CurrentLevelNumber);
        Assert.Equal("Level 4", TextOf("Canvas/Countdown/Level/LevelLabel"));
    }

    [Fact]
    public void PastTheFreeLevelsAGamepadPlayerWithoutTheUnlockGetsTheTrialEndedPopUp()
    {
        ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel = 8;
        Type("joysticks 1", "click Canvas/Main/PlayButton", "seconds 1");

        // Level 6 is still free; level 7 is the first past the trial.
        Type("click Canvas/Play/Levels/Scroll/Grid/Level[7]", "seconds 1");
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
        Assert.True(Object.FindObjectOfType<FreemiumTrialEndedPopUp>().gameObject.activeInHierarchy);
        Assert.False(ThisObvador.Instance.LoggedInUser.UserData.IsPayedForALLLevels);

        // UNLOCK reaches the store (built for it when no shop visit has), which answers unpaid: the levels stay locked.
        Assert.DoesNotContain("Exception", Logged("click Canvas/FreemiumTrialEndedPopUp/YesButton", "frames 10"));
        Assert.True(Object.FindObjectOfType<FreemiumTrialEndedPopUp>().gameObject.activeInHierarchy);
        Assert.Equal(0, FireLinerStoreAssets.FreemiumTrialUnlock.GetBalance());
    }

    [Fact]
    public void LevelSixWonInGameEndsTheTrialAndItsUnlockLeavesTheNextShopAlone()
    {
        ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel = 8;
        Type("joysticks 1", "click Canvas/Main/PlayButton", "seconds 1", "click Canvas/Play/Levels/Scroll/Grid/Level[6]", "seconds 6.3");
        foreach (var enemy in GameRoot.Enemies.ToArray()) enemy.GetHit.Execute(enemy.Ship.MaxHealth);
        Type("seconds 6", "click Canvas/StageCompleted/ContinueButton", "seconds 2");
        Assert.DoesNotContain("Exception", Logged("click Canvas/FreemiumTrialEndedPopUp/YesButton", "frames 10"));
        Assert.Equal(0, FireLinerStoreAssets.FreemiumTrialUnlock.GetBalance());

        // NO THANKS goes back to the menu, where a power-up (500) is paid for once.
        Type("click Canvas/FreemiumTrialEndedPopUp/NoButton", "seconds 5", "click Canvas/Main/ShopButton", "frames 5", "click Canvas/Shop/ShopRoot/ConsumablesButton",
            "click Canvas/Shop/ShopRoot/ConsumablesPage/Items/PurchasablePowerUp[1]/BuyButton", "frames 2");
        Assert.Equal(9500, ThisObvador.Instance.CurrencyBalance);
    }

    [Fact]
    public void TheLevelIsPreparedThenTheCountdownSpawnsThePlayerAndStartsThePlay()
    {
        PlayFirstLevel(0.5f);
        Assert.Equal(Scenes.Targeting, Application.loadedLevelName);
        Assert.IsType<Countdown>(GameRoot.GameState);
        Assert.Equal("Level 1", TextOf("Canvas/Countdown/Level/LevelLabel"));
        // Level 1: the first of a tier, 4 to 6 enemies sharing a health of 2, 4 crystals each.
        var enemies = GameRoot.CurrentLevel.Enemies;
        Assert.InRange(enemies.Count, 4, 6);
        Assert.All(enemies, e => Assert.Equal(2f / enemies.Count, e.Ship.MaxHealth, 3));
        Assert.Empty(GameRoot.Players);

        // The second beep spawns the player: the equipped ship, in the players' group, at the centre.
        Type("seconds 1");
        Assert.Equal("Fighter", Player.Ship.ShipModel.ShipName);
        Assert.Equal(7, Player.Group);
        Assert.Equal(Vector3.zero, ViewOf(Player).transform.position);
        Assert.Equal("Player 1:\t0", TextOf("Canvas/PlayerKills/PlayerKillsLabel"));

        Type("seconds 2");
        Assert.IsType<Playing>(GameRoot.GameState);
        Assert.False(Find("Canvas/Countdown"));
    }

    [Fact]
    public void TheLevelsEnemiesComeInAndEachSideLocksOnToTheOther()
    {
        PlayFirstLevel(3.3f);
        // One enemy comes in every 0.2 s.
        Assert.Single(GameRoot.Enemies);
        Type("seconds 1.2");
        Assert.Equal(GameRoot.CurrentLevel.Enemies, GameRoot.Enemies);
        Assert.Equal(GameRoot.Enemies.Count, Find("GameRoot/Enemies").transform.childCount);

        // Each enemy targets the player and closes in to its stand-off distance; the player locks on to the closest enemy.
        var enemy = GameRoot.Enemies.First();
        var before = Vector3.Distance(ViewOf(enemy).transform.position, Vector3.zero);
        Assert.All(GameRoot.Enemies, e => Assert.Same(Player, e.Target));
        var closest = GameRoot.Enemies.OrderBy(e => ViewOf(e).transform.position.magnitude).First();
        Assert.Same(closest, Player.Target);
        Assert.IsType<AttackMode>(Player.TargeterState);
        Type("seconds 1");
        Assert.True(Vector3.Distance(ViewOf(enemy).transform.position, Vector3.zero) < before);
    }

    [Fact]
    public void TheVirtualJoystickMovesTheShipWhichWrapsRoundTheScreen()
    {
        PlayFirstLevel(3f);
        var ship = ViewOf(Player).transform;
        // A finger down at the centre and dragged right: the stick points right.
        Type("touch Canvas/VirtualJoystick/TouchArea down 640 360", "touch Canvas/VirtualJoystick/TouchArea drag 740 360", "seconds 1");
        Assert.True(ship.position.x > 5 && Mathf.Abs(ship.position.y) < 0.5f);
        // Past the right edge (17.8 units out), it comes back in on the left.
        Type("seconds 1.5");
        Assert.True(ship.position.x < 0);
        Type("touch Canvas/VirtualJoystick/TouchArea up 740 360");
        Assert.Equal(Vector3.zero, Find("GameRoot").GetComponent<VirtualJoystick>().Angle);
    }

    [Fact]
    public void ShotsHitTheOtherSideAndTheKillsCountIntoTheUsersTotal()
    {
        // Rockets need a full charge and do not fire by themselves: the auto-shooter releases them once charged.
        ThisObvador.Instance.LoggedInUser.UserData.EquippedItems.WeaponName = "Rockets";
        PlayFirstLevel(4.25f);
        // The player's rockets fire at its target: the missile flies from the ship and the weapon cools down.
        var shot = Object.FindObjectsOfType<MissileView>().First(s => s.Shooter == ViewOf(Player));
        Assert.True(shot.ShotSpeed.magnitude > 0);

        Type("seconds 5.75");
        var user = ThisObvador.Instance.LoggedInUser.UserData;
        Assert.True(Player.Kills > 0);
        Assert.Equal(Player.Kills, user.TotalKills);
        Assert.Equal(GameRoot.CurrentLevel.Enemies.Count - Player.Kills, GameRoot.Enemies.Count);
        Assert.True(GameRoot.CurrentLevel.Enemies.Where(e => e.IsTargeterDead).All(e => e.LastHitter == Player));
        // The enemies' shots took some of the player's health.
        Assert.True(Player.Ship.Health < Player.Ship.MaxHealth);
        // A shot that missed went back to its pool at the screen's border.
        Assert.All(Object.FindObjectsOfType<ShotView>(), s => Assert.True(Mathf.Abs(s.transform.position.x) < 22 && Mathf.Abs(s.transform.position.y) < 14));
    }

    [Fact]
    public void AShipRestingHalfOutOfTheViewAtItsEdgeIsStillHitByTheShotsFiredAtIt()
    {
        PlayFirstLevel(4.6f);
        var enemy = GameRoot.Enemies.First();
        foreach (var other in GameRoot.Enemies.Where(e => e != enemy).ToArray()) other.GetHit.Execute(other.Ship.MaxHealth);
        // Both ships on the view's top edge (y 10), half out of it and not wrapped round; the enemy is held 4 units off, firing along the edge.
        ViewOf(Player).transform.position = new Vector3(-10, 10);
        var health = Player.Ship.Health;
        for (var frame = 0; frame < 180 && Player.Ship.Health == health; frame++)
        {
            ViewOf(enemy).transform.position = new Vector3(-6, 10);
            Type("frames 1");
        }
        Assert.True(Player.Ship.Health < health);
    }

    [Fact]
    public void ThePlayerKeepsItsNewTargetWhenThePreviousOneDies()
    {
        PlayFirstLevel(4.6f);
        var first = Player.Target;
        Assert.NotNull(first);
        // Standing in for steering: the ship is put onto another enemy, and the next search locks on to that one.
        var second = GameRoot.Enemies.First(e => e != first);
        ViewOf(Player).transform.position = ViewOf(second).transform.position;
        Type("seconds 0.55");
        Assert.Same(second, Player.Target);
        first.GetHit.Execute(first.Ship.MaxHealth);
        Assert.Same(second, Player.Target);
    }

    [Fact]
    public void AGamepadPlayersDeadShipTakesNoMoreInput()
    {
        Type("joysticks 1", "click Canvas/Main/PlayButton", "seconds 1", "click Canvas/Play/Levels/Scroll/Grid/Level[1]", "seconds 5");
        var player = Player;
        var charges = 0;
        player.ChargeWeapon.Subscribe(_ => charges++);
        player.GetHit.Execute(player.Ship.MaxHealth);
        Type("button Joystick1Bottom down", "frames 5", "button Joystick1Bottom up", "frames 5");
        Assert.Equal(0, charges);
    }
}

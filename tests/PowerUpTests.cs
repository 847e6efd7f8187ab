using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Power-ups, consumables, turrets and crystals in a level, played from the menu through typed input.</summary>
public class PowerUpTests : GameTest
{
    private const string Custom = "Canvas/CustomizeShip/ShipCustomization/";
    private const string Right = "Canvas/VirtualButtons/RightButton", Left = "Canvas/VirtualButtons/LeftButton";

    public PowerUpTests() => GameSessionStats.LevelStreak = 0;

    private static GameRootViewModel GameRoot => Root<GameRootViewModel>("GameRoot");
    private static ThisObvadorUser User => ThisObvador.Instance.LoggedInUser;
    private static PlayerViewModel Player => GameRoot.Players.Single();
    private static Transform Ship => Object.FindObjectsOfType<PlayerView>().Single().transform;
    private static JToken Synced => GameServer.Server.Users.Single()["UserData"];

    /// <summary>In the ship's customisation (opened for player 1 by one gamepad), puts the consumable of that card in the slot, buying the slot first if it is locked.</summary>
    private static void Equip(string slot, string card)
    {
        var path = Custom + "WeaponSlotPlaceHolder" + slot + "/Slot/";
        Type("joysticks 1", "click Canvas/Main/CustomizeShipButton", "frames 5");
        if (Find(path + "BuySlot/BuyButton")) Type("click " + path + "BuySlot/BuyButton", "frames 2");
        Type("click " + path + (Find(path + "EmptySlot/PutButton") ? "EmptySlot/PutButton" : "Content/ChangeButton"), "frames 2",
            "click " + Custom + "ConsumablesList/Items/" + card + "/BuyButton", "frames 2", "key Escape", "frames 10", "joysticks 0");
    }

    /// <summary>The menu's Play starts a new user's level 1; plays until the countdown ends in play.</summary>
    private static void PlayFirstLevel()
    {
        Type("click Canvas/Main/PlayButton", "frames 5");
        PlayOnUntilPlaying();
    }

    private static void PlayOnUntilPlaying()
    {
        for (var i = 0; i < 600 && !(GameRoot.GameState is Playing); i++) Type("frames 1");
        Assert.IsType<Playing>(GameRoot.GameState);
    }

    /// <summary>
    /// Steers the ship towards the target until it is gone (collected), for at most 5 s: with the
    /// on-screen stick, or with the gamepad's left stick when the game is played by gamepad.
    /// </summary>
    private static void FlyOnto(GameObject target)
    {
        const string stick = "touch Canvas/VirtualJoystick/TouchArea ";
        var pad = GameRoot.ControlType == ControlType.GamePad;
        if (!pad) Type(stick + "down 640 360");
        for (var i = 0; i < 100 && target.activeInHierarchy && target.transform.parent != Ship; i++)
        {
            var d = (target.transform.position - Ship.position).normalized;
            Type(pad ? FormattableString.Invariant($"axis Joystick1X {d.x}") : FormattableString.Invariant($"{stick}drag {640 + 100 * d.x:0} {360 + 100 * d.y:0}"),
                pad ? FormattableString.Invariant($"axis Joystick1Y {d.y}") : "", "frames 2");
        }
        Type(pad ? "axis Joystick1X 0" : stick + "up 640 360", pad ? "axis Joystick1Y 0" : "");
    }

    /// <summary>An enemy flies into the player's ship; then the ship's stun (0.1 s) passes.</summary>
    private static void Ram()
    {
        Object.FindObjectsOfType<EnemyView>().First(e => Vector3.Distance(e.transform.position, Ship.position) > 3).transform.position = Ship.position;
        Type("seconds 0.2");
    }

    /// <summary>Plays on, a tenth of a second at a time, until a new power-up appears; answers it and the seconds it took.</summary>
    private static (PowerUpViewModel, float) NextPowerUp()
    {
        var start = Time.time;
        var known = GameRoot.PowerUps.ToArray();
        while (Time.time - start < 30)
        {
            Type("seconds 0.1");
            var powerUp = GameRoot.PowerUps.Except(known).FirstOrDefault();
            if (powerUp != null) return (powerUp, Time.time - start);
        }
        throw new Xunit.Sdk.XunitException("no power-up in 30 s");
    }

    [Fact]
    public void PowerUpsAppearEverySoManySecondsHideUncollectedAndTheShipCollectsThem()
    {
        // A level's power-ups come 10 to 20 s apart (the ship may have cleared level 1 before then).
        PlayFirstLevel();
        Type("seconds 9.9");
        Assert.Empty(GameRoot.PowerUps);

        // A party's come 3 to 7 s apart; one gamepad makes a party of one, with nothing to end it.
        Game.Stop();
        Game.Start(Scenes.MainMenu);
        Type("frames 60", "joysticks 1", "click Canvas/Main/PlayButton", "frames 60", "click Canvas/Play/PlayButtons/PartyModeButton", "frames 5");
        PlayOnUntilPlaying();
        Assert.True(GameRoot.IsPartyMode);
        var (missed, after) = NextPowerUp();
        Assert.InRange(after, 3, 7.1f);
        Assert.IsType<Pickupable>(missed.PowerUpState);
        var missedView = Object.FindObjectsOfType<PowerUpView>().Single(v => v.PowerUp == missed);
        // Left alone for 7 s, it hides and leaves the game; its view goes back to the pool.
        Type("seconds 6.9");
        Assert.Contains(missed, GameRoot.PowerUps);
        Type("seconds 0.2");
        Assert.IsType<InActive>(missed.PowerUpState);
        Assert.DoesNotContain(missed, GameRoot.PowerUps);
        Assert.False(missedView.gameObject.activeSelf);

        var (powerUp, _) = NextPowerUp();
        // The ship flies onto it: its trigger collects it for the ship, counted in the session's stats.
        FlyOnto(Object.FindObjectsOfType<PowerUpView>().Single(v => v.PowerUp == powerUp).gameObject);
        Assert.IsNotType<Pickupable>(powerUp.PowerUpState);
        Assert.Equal(1, GameRoot.SessionStats.PowerUpsCollected[powerUp]);
        Assert.Single(GameRoot.SessionStats.PowerUpsCollected);
    }

    [Fact]
    public void TimeLimitedPowerUpsChangeTheShipUntilTheyRunOut()
    {
        // Each kind's stat, then its value while active and after, from the value before and the weapon's game data.
        Func<ShipViewModel, float> speeds = s => s.Acceleration * 1000 + s.TopSpeed;
        var cases = new (string Card, string Kind, Func<ShipViewModel, float> Stat, Func<float, WeaponModel, float> Active, Func<float, WeaponModel, float> After)[]
        {
            (null, "SpeedUp", speeds, (v, w) => v * 1.5f, (v, w) => v),
            ("EquippablePowerUp[3]", "SlowDown", speeds, (v, w) => v * 0.5f, (v, w) => v),
            // These two work from the weapon's game data, not from its upgraded stats.
            ("EquippablePowerUp[1]", "CoolDowner", s => s.Weapon.CooldownTime, (v, w) => w.CoolDownTime * 0.75f, (v, w) => w.CoolDownTime),
            ("EquippablePowerUp[4]", "DoubleBarrel", s => s.Weapon.ShotsPerFire, (v, w) => w.ShotsPerFire + 1, (v, w) => w.ShotsPerFire),
        };
        foreach (var c in cases)
        {
            Game.Stop();
            Game.Start(Scenes.MainMenu);
            Type("frames 60");
            if (c.Card != null) Equip("Right", c.Card);
            PlayFirstLevel();
            var before = c.Stat(Player.Ship);
            var weapon = Player.Ship.Weapon.WeaponModel;
            Type("click " + Right);
            var powerUp = Assert.Single(Player.ActivePowerUps);
            Assert.Equal(c.Kind + "PowerUpViewModel", powerUp.GetType().Name);
            Assert.Equal(c.Active(before, weapon), c.Stat(Player.Ship), 3);
            // Ten seconds of capacity, spent each physics step.
            Type("seconds 9.9");
            Assert.Equal(c.Active(before, weapon), c.Stat(Player.Ship), 3);
            Type("seconds 0.2");
            Assert.IsType<InActive>(powerUp.PowerUpState);
            Assert.Empty(Player.ActivePowerUps);
            Assert.Equal(c.After(before, weapon), c.Stat(Player.Ship), 3);
        }
    }

    [Fact]
    public void ShieldAndForceFieldTakeTheRamsAndHealthRefills()
    {
        Equip("Left", "EquippablePowerUp[7]");
        Equip("Right", "EquippablePowerUp[6]");
        PlayFirstLevel();
        Type("seconds 1.5");
        var ship = Player.Ship;
        Ram();
        Assert.Equal(ship.MaxHealth - 0.1f, ship.Health, 3);
        // Health refills the ship and is done at once.
        Type("click " + Left);
        Assert.Equal(ship.MaxHealth, ship.Health);
        Assert.Empty(Player.ActivePowerUps);
        Assert.Equal(0, User.GetPowerUpAmount("Health"));

        // The shield takes a ram instead of the ship, out of its capacity of 50.
        Type("click " + Right);
        var shield = Assert.Single(Player.ActivePowerUps);
        Ram();
        Assert.Equal(ship.MaxHealth, ship.Health);
        Assert.Equal(49.9f, shield.Capacity, 3);

        Game.Stop();
        Game.Start(Scenes.MainMenu);
        Type("frames 60");
        Equip("Right", "EquippablePowerUp[5]");
        PlayFirstLevel();
        Type("seconds 1.5");
        ship = Player.Ship;
        Type("click " + Right);
        var forceField = Assert.Single(Player.ActivePowerUps);
        var capacity = forceField.Capacity;
        Ram();
        // The force field blocks it; only time uses it up.
        Assert.Equal(ship.MaxHealth, ship.Health);
        Assert.Equal(capacity - 0.2f, forceField.Capacity, 1);
    }

    [Fact]
    public void MysteryActivatesARandomOtherPowerUpOnTheShip()
    {
        Equip("Right", "EquippablePowerUp[8]");
        PlayFirstLevel();
        Type("click " + Right);
        // The mystery itself is done at once: its view is back in the pool.
        var mystery = ObjectPooler.Instance.transform.Find("MysteryPowerUp_Container").GetComponentInChildren<MysteryPowerUpView>(true).MysteryPowerUp;
        var random = mystery.RandomPowerUp;
        Assert.IsNotType<MysteryPowerUpViewModel>(random);
        Assert.Same(Player, random.AffectedTargeter);
        Assert.Equal(0, User.GetPowerUpAmount("Mystery"));
    }

    [Fact]
    public void ASlotButtonSpawnsItsPowerUpAtTheShipAndUsesOneFromStock()
    {
        PlayFirstLevel();
        Assert.Equal("1", Find(Right + "/AmountBadge/Amount").GetComponent<Text>().text);
        Type("click " + Right);
        var speedUp = Assert.IsType<SpeedUpPowerUpViewModel>(Assert.Single(Player.ActivePowerUps));
        Assert.Same(Ship, Object.FindObjectsOfType<SpeedUpView>().Single(v => v.PowerUp == speedUp).transform.parent);
        Assert.Equal(0, User.GetPowerUpAmount("SpeedUp"));
        Assert.Equal("0", Find(Right + "/AmountBadge/Amount").GetComponent<Text>().text);
        // With none left the button is off.
        Assert.False(Find(Right).GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheTurretSlotSpawnsACopyOfTheShipThatFightsAndGoesBackToStockOnQuit()
    {
        Equip("Left", "EquippableTurret");
        PlayFirstLevel();
        Type("seconds 1.5", "click " + Left);
        var turret = Assert.Single(GameRoot.Turrets);
        Assert.Equal(0, User.UserData.Turrets);
        Assert.Equal(Player.Ship.ShipModel.ShipName, turret.Ship.ShipModel.ShipName);
        Assert.Equal(Player.Ship.Health * ThisObvador.Instance.GameData.TurretHealthFactor, turret.Ship.MaxHealth, 3);
        Assert.Equal(Player.Group, turret.Group);
        Assert.Single(Object.FindObjectsOfType<TurretView>());
        // With none left in stock the slot spawns no second one.
        Type("seconds 0.5", "click " + Left);
        Assert.Single(GameRoot.Turrets);
        // It picks an enemy of its own.
        Type("seconds 1");
        Assert.Contains(turret.Target, GameRoot.Enemies);

        Type("click Canvas/PauseButton", "frames 5", "click Canvas/PauseMenu/QuitButton", "seconds 1");
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
        Assert.Equal(1, (int)Synced["Turrets"]);
    }

    [Fact]
    public void ADeadEnemysCrystalsCreditTheShipWithTheLevelStreakBonus()
    {
        PlayFirstLevel();
        Type("seconds 1.5");
        // Level 1: crystals of 1 × 5 (the game data's multiplier), no streak yet.
        CollectCrystalsOf(GameRoot.Enemies[0], 5, 0);

        foreach (var enemy in GameRoot.Enemies.ToArray()) enemy.GetHit.Execute(enemy.Ship.MaxHealth);
        Type("seconds 0.6", "click Canvas/UnlockedItems/ContinueButton", "seconds 5");
        Assert.Equal(2, GameRoot.CurrentLevelNumber);
        Assert.Equal(1, GameSessionStats.LevelStreak);
        Type("seconds 1.5");
        // Level 2: crystals of 2 × 5, each with a streak bonus of ceil(10 × 1 × 0.1).
        CollectCrystalsOf(GameRoot.Enemies[0], 10, 1);
    }

    /// <summary>
    /// Shoots the enemy down (a deadly hit through its GetHit), flies the ship onto each crystal it
    /// drops and checks what they (and any the ship's own shots freed meanwhile) credited.
    /// </summary>
    private static void CollectCrystalsOf(EnemyViewModel enemy, int baseAmount, int comboBonus)
    {
        var (balance, collected, combo) = (ThisObvador.Instance.CurrencyBalance, GameRoot.SessionStats.CurrencyCollected, GameRoot.SessionStats.ComboBonus);
        enemy.GetHit.Execute(enemy.Ship.MaxHealth);
        Type("seconds 1");
        var crystals = Object.FindObjectsOfType<CrystalView>();
        Assert.NotEmpty(crystals);
        foreach (var crystal in crystals)
        {
            FlyOnto(crystal.gameObject);
            Assert.False(crystal.gameObject.activeSelf);
        }
        var count = (GameRoot.SessionStats.CurrencyCollected - collected) / baseAmount;
        Assert.True(count >= crystals.Length);
        Assert.Equal(count * baseAmount, GameRoot.SessionStats.CurrencyCollected - collected);
        Assert.Equal(count * comboBonus, GameRoot.SessionStats.ComboBonus - combo);
        Assert.Equal(balance + count * (baseAmount + comboBonus), ThisObvador.Instance.CurrencyBalance);
    }
}

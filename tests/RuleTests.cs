using System;
using System.Collections.Generic;
using System.Linq;
using HTTP;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void AChargeRequiredWeaponFiresOnlyOnceFullyChargedThenCoolsDown()
    {
        // Rockets: charge 0.5 s, cool-down 1 s, one shot a fire.
        var rockets = ThisObvador.Instance.GameData.Weapons.Single(w => w.WeaponName == "Rockets").CreateWeaponViewModel();
        rockets.Charge.Execute();
        EngineHost.Run(10);
        rockets.Release.Execute();
        Assert.IsType<Ready>(rockets.WeaponState);
        Assert.Empty(rockets.ShotsInBarrel);

        rockets.Charge.Execute();
        EngineHost.Run(35);
        Assert.IsType<FullyCharged>(rockets.WeaponState);
        rockets.Release.Execute();
        var shot = Assert.Single(rockets.ShotsInBarrel);
        Assert.Same(rockets, shot.ParentWeapon);
        EngineHost.Run(2);
        Assert.IsType<CoolingDown>(rockets.WeaponState);
        EngineHost.Run(62);
        Assert.IsType<Ready>(rockets.WeaponState);
    }

    [Fact]
    public void ServerAnswersBecomeTheErrorsTheBackendHandles()
    {
        Exception Answer(Request request)
        {
            Request done = null;
            request.Send(r => done = r);
            EngineHost.Run(10);
            return Record.Exception(() => Request.ParseRequestResponse<Dictionary<string, object>>(done, new JsonSerializerSettings(), null, false));
        }

        var token = PlayerPrefs.GetString("obvador_token");
        Assert.IsType<UnauthorizedAccessException>(Answer(Request.Get(Game.ServerUrl + "users/getMyUserData/", null, "no-such-token", null)));
        Assert.IsType<HttpStatusException>(Answer(Request.Get(Game.ServerUrl + "users/no-such-endpoint/", null, token, null)));
        Assert.Null(Answer(Request.Get(Game.ServerUrl + "users/getMyUserData/", null, token, null)));

        // A Google id that belongs to another user conflicts.
        var google = new Dictionary<string, object> { { "userId", "another-player" } };
        Assert.Null(Answer(Request.Post(Game.ServerUrl + "users/public/login/google", google, null, null)));
        Assert.IsType<HttpConflictException>(Answer(Request.Post(Game.ServerUrl + "users/addProvider/google", google, token, null)));
    }

    /// <summary>
    /// A list that loses items (a removal, or the Clear each rebuild starts with) tells its handlers
    /// of no new items: the game goes on, and each list's items point back at their owner.
    /// </summary>
    [Fact]
    public void ListsThatLoseTheirItemsKeepTheGameGoing()
    {
        // The customisation's lists are built again after a purchase.
        const string custom = "Canvas/CustomizeShip/ShipCustomization/";
        Type("joysticks 1", "click Canvas/Main/CustomizeShipButton", "frames 5", "click " + custom + "NextWeapon/BuyButton", "frames 2");
        var customization = Root<ShipCustomizationViewModel>("ShipCustomization");
        Assert.Contains("Rockets", ThisObvador.Instance.LoggedInUser.UserData.OwnedWeaponNames);
        Assert.All(customization.EquippableWeapons, w => Assert.Same(customization, w.ParentShipCustomization));

        // The level list is cleared, then filled, as a gamepad player opens it.
        Type("key Escape", "frames 10", "click Canvas/Main/PlayButton", "seconds 1");
        var levelsRoot = Root<LevelsRootViewModel>("LevelsRoot");
        Assert.NotEmpty(levelsRoot.Levels);
        Assert.All(levelsRoot.Levels, l => Assert.Same(levelsRoot, l.ParentLevelsRoot));

        // A ship's slots are cleared, then filled, as it is loaded; a shot-down enemy leaves the game.
        Type("click Canvas/Play/Levels/Scroll/Grid/Level[1]");
        var gameRoot = Root<GameRootViewModel>("GameRoot");
        for (var i = 0; i < 600 && !(gameRoot.GameState is Playing); i++) Type("frames 1");
        Assert.IsType<Playing>(gameRoot.GameState);
        var ship = gameRoot.Players.Single().Ship;
        Assert.NotEmpty(ship.Slots);
        Assert.All(ship.Slots, slot => Assert.Same(ship, slot.ParentShip));
        Type("seconds 1.5");
        var enemy = gameRoot.Enemies.First();
        enemy.GetHit.Execute(enemy.Ship.MaxHealth);
        Type("seconds 1");
        Assert.DoesNotContain(enemy, gameRoot.Enemies);
    }
}

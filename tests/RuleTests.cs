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
}

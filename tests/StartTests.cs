/*
 * Checks the state a menu start leaves behind and the weapon upgrade formulas computed from the
 * loaded game data.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MenuStartSignsInLogsInAndShowsTheMainStage()
    {
        Assert.True(Social.localUser.authenticated);
        // Assert.Single fails on zero or several users, so the start must have created exactly
        // one, and it returns that user for the id check.
        var user = Assert.Single(GameServer.Server.Users);
        Assert.Equal(user["_id"].ToString(), ThisObvador.Instance.LoggedInUser._id);
        Assert.NotNull(ThisObvador.Instance.GameData);
        Assert.Equal(MenuStages.Main, Root<MainMenuRootViewModel>("MainMenuRoot").Stage);
        Assert.NotNull(Find("Canvas/Main/PlayButton"));
        Assert.Null(Find("Canvas/Play"));
    }

    [Fact]
    public void WeaponUpgradesFollowTheGameDataBonuses()
    {
        var weapons = ThisObvador.Instance.GameData.Weapons;
        var blaster = weapons.Single(w => w.WeaponName == "Blaster");
        var laser = weapons.Single(w => w.WeaponName == "SpartanLaser");
        // Damage grows by the bonus per level; the spartan laser gets 60% of it.
        Assert.Equal(1.4f, blaster.CalculateUpgradedDamage(2), 3);
        // Base damage 3 plus a 0.2 bonus of it, scaled by 0.6, gives 3.36 at level 1; the last
        // argument compares to three decimals.
        Assert.Equal(3 + 3 * 0.2f * 0.6f, laser.CalculateUpgradedDamage(1), 3);
        // Cool-down shrinks with upgrades but never below 0.1.
        Assert.Equal(0.1f, blaster.CalculateUpgradedCoolDownTime(50), 3);
    }
}

using System;
using UniRx;

/// <summary>
/// Runs the weapon cycle: Charge, FullyCharge after ChargeTime (and Fire at once when the weapon
/// IsAutoFire), Release fires or aborts, Shooting loads ShotsPerFire shots into the barrel for
/// WeaponView to shoot, then Cooldown, and GetReady after CooldownTime.
/// </summary>
public class WeaponController : WeaponControllerBase
{
    public override void InitializeWeapon(WeaponViewModel weapon)
    {
        // Each timer is dropped when the state moves on, so an aborted charge never completes a
        // later one.
        weapon.WeaponStateProperty.Subscribe(state =>
        {
            if (state is Charging)
            {
                Observable.Timer(TimeSpan.FromSeconds(weapon.ChargeTime)).Subscribe(_ =>
                {
                    ExecuteCommand(weapon.FullyCharge);
                    if (weapon.IsAutoFire)
                    {
                        ExecuteCommand(weapon.Fire);
                    }
                }).DisposeWhenChanged(weapon.WeaponStateProperty).DisposeWith(weapon);
            }
            else if (state is Shooting)
            {
                // Subscribed before any view binds, so the barrel is full when WeaponView shoots
                // on entering Shooting; the cooldown starts after that.
                for (var i = 0; i < weapon.ShotsPerFire; i++)
                {
                    weapon.ShotsInBarrel.Add(weapon.CreateShotViewModel());
                }
                Observable.Timer(TimeSpan.Zero).Subscribe(_ => ExecuteCommand(weapon.Cooldown))
                    .DisposeWhenChanged(weapon.WeaponStateProperty).DisposeWith(weapon);
            }
            else if (state is CoolingDown)
            {
                Observable.Timer(TimeSpan.FromSeconds(weapon.CooldownTime)).Subscribe(_ => ExecuteCommand(weapon.GetReady))
                    .DisposeWhenChanged(weapon.WeaponStateProperty).DisposeWith(weapon);
            }
        });
    }

    /// <summary>
    /// Release has no transition of its own: a charge that IsChargeRequired but is not full is
    /// aborted, any other charge is fired.
    /// </summary>
    public override void Release(WeaponViewModel weapon)
    {
        base.Release(weapon);
        if (weapon.WeaponState is Charging && weapon.IsChargeRequired)
        {
            ExecuteCommand(weapon.AbortCharge);
        }
        else if (weapon.WeaponState is Charging || weapon.WeaponState is FullyCharged)
        {
            ExecuteCommand(weapon.Fire);
        }
    }
}

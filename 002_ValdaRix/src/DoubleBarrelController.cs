using System.Linq;

/// <summary>
/// Power-up that adds one shot per fire to every equipped weapon while it is active.
/// </summary>
public class DoubleBarrelController : DoubleBarrelControllerBase
{
    public DoubleBarrelController()
        : base()
    {
    }

    public override void InitializeDoubleBarrel(DoubleBarrelViewModel doubleBarrel)
    {
        // empty
    }
    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel targeter)
    {
        base.Activate(powerUp, targeter);

        var weaponSlots = targeter.Ship.WeaponSlots.Where(weaponSlot => weaponSlot.Weapon != null);
        foreach (var weaponSlot in weaponSlots)
        {
            // Built from the model's count, so stacking activations still gives model plus one,
            // e.g. 2 becomes 3, never 4.
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weaponSlot.Weapon.WeaponModel.WeaponName, true);
            weaponSlot.Weapon.ShotsPerFire = weaponModel.ShotsPerFire + 1;
        }
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);

        var weaponSlots = powerUp.AffectedTargeter.Ship.WeaponSlots.Where(weaponSlot => weaponSlot.Weapon != null);
        foreach (var weaponSlot in weaponSlots)
        {
            // Restores the model count rather than subtracting one, so the result holds even if
            // the weapon changed during the boost.
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weaponSlot.Weapon.WeaponModel.WeaponName, true);
            weaponSlot.Weapon.ShotsPerFire = weaponModel.ShotsPerFire;
        }
    }
}

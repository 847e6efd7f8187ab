/*
 * Adds one shot per fire to a targeter's weapon while this power-up is active and restores the
 * model count on reset. Both values come from the weapon model looked up by name, so repeated
 * activation stays at the model count plus one.
 */
using System.Linq;

public class DoubleBarrelPowerUpController : DoubleBarrelPowerUpControllerBase
{
    public DoubleBarrelPowerUpController()
        : base()
    {
    }

    public override void InitializeDoubleBarrelPowerUp(DoubleBarrelPowerUpViewModel doubleBarrel)
    {
        // empty
    }
    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel targeter)
    {
        base.Activate(powerUp, targeter);

        var weapon = targeter.Ship.Weapon;
        if (weapon != null)
        {
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weapon.WeaponModel.WeaponName, true);
            // A model firing 2 shots fires 3; a ship without a weapon is left unchanged.
            weapon.ShotsPerFire = weaponModel.ShotsPerFire + 1;
        }
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);

        // Reset runs after the base reset and, as on activation, skips a ship with no weapon.
        var weapon = powerUp.AffectedTargeter.Ship.Weapon;
        if (weapon != null)
        {
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weapon.WeaponModel.WeaponName, true);
            weapon.ShotsPerFire = weaponModel.ShotsPerFire;
        }
    }
}

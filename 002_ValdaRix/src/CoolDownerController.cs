/*
 * Shortens a targeter's weapon cooldown while this power-up is active and puts it back on reset.
 * Activation and reset both look up the weapon's model by name and compute from the model value,
 * not the current cooldown, so activating twice does not shorten it further.
 */
using System.Linq;

public class CoolDownerPowerUpController : CoolDownerPowerUpControllerBase
{
    public CoolDownerPowerUpController()
        : base()
    {
    }

    public override void InitializeCoolDownerPowerUp(CoolDownerPowerUpViewModel coolDowner)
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
            // A model cooldown of 2.0 gives 1.5 here, and the current value is overwritten rather
            // than scaled.
            weapon.CooldownTime = weaponModel.CoolDownTime*0.75f;
        }
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);

        // A ship with no weapon is skipped as on activation; a weapon fitted meanwhile is also reset
        // to its model value.
        var weapon = powerUp.AffectedTargeter.Ship.Weapon;
        if (weapon != null)
        {
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weapon.WeaponModel.WeaponName, true);
            // Writing the plain model value also undoes any other change made to this cooldown
            // meanwhile.
            weapon.CooldownTime = weaponModel.CoolDownTime;
        }
    }
}

using System.Linq;

/// <summary>
/// Power-up that shortens the cooldown of every equipped weapon while it is active.
/// </summary>
public class CoolDownerController : CoolDownerControllerBase
{
    public CoolDownerController()
        : base()
    {
    }

    public override void InitializeCoolDowner(CoolDownerViewModel coolDowner)
    {
        // empty
    }
    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel targeter)
    {
        base.Activate(powerUp, targeter);

        var weaponSlots = targeter.Ship.WeaponSlots.Where(weaponSlot => weaponSlot.Weapon != null);
        foreach (var weaponSlot in weaponSlots)
        {
            // The value is scaled from the model looked up by name, not the current cooldown, so a
            // second activation does not compound: 2.0 becomes 1.5.
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weaponSlot.Weapon.WeaponModel.WeaponName, true);
            weaponSlot.Weapon.CooldownTime = weaponModel.CoolDownTime*0.75f;
        }
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);

        // Empty slots are skipped here as on activation; a weapon fitted meanwhile is also reset
        // to its model value.
        var weaponSlots = powerUp.AffectedTargeter.Ship.WeaponSlots.Where(weaponSlot => weaponSlot.Weapon != null);
        foreach (var weaponSlot in weaponSlots)
        {
            var weaponModel = ThisObvador.Instance.GetWeaponByName(weaponSlot.Weapon.WeaponModel.WeaponName, true);
            weaponSlot.Weapon.CooldownTime = weaponModel.CoolDownTime;
        }
    }
}

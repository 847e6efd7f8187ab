/*
 * Weapon shop card that adds shot and timing stats to the base refresh, each showing the upgraded
 * value beside the base one. After a purchase it triggers the unlock effect on the weapon that
 * follows this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ValdaRix;
using ValdaRix.Extensions;

#pragma warning disable 649

public class PurchasableWeaponView : PurchasableWeaponViewViewBase
{
    public Text ShotLimitLabel;

    public Text ShotForceLabel;
    
    public Text ShotsPerFireLabel;
    
    public Text ChargeTimeLabel;
    
    public Text CooldownTimeLabel;

    public Text DamageLabel;
    
    protected override void OnPurchasedNow()
    {
        base.OnPurchasedNow();

        // Unlike the ship card, this search includes inactive sibling views.
        var previousItem = ThisTransform.parent.GetComponentsInChildren<PurchasableWeaponView>(true)
            .SingleOrDefault(w => w.PurchasableWeapon.ItemBefore == PurchasableWeapon.SafeWeaponModel);

        if (previousItem)
            GameManager.Instance.WaitAndDo(.5f, previousItem.ShowUnlockedNow);
    }

    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);

        var weapon = PurchasableWeapon.SafeWeaponModel;
        
        if (ShotLimitLabel)
            ShotLimitLabel.text = weapon.ShotLimit.ToString();

        if (ShotForceLabel)
            ShotForceLabel.text = WrapProperty(weapon.ShotForce, weapon.CalculateUpgradedShotForce(PurchasableWeapon.Level), "F2", string.Empty);

        if (ShotsPerFireLabel)
            ShotsPerFireLabel.text = WrapProperty(weapon.ShotsPerFire, weapon.CalculateUpgradedShotsPerFire(PurchasableWeapon.Level), "N0", string.Empty);

        if (ChargeTimeLabel)
            ChargeTimeLabel.text = WrapProperty(weapon.ChargeTime, weapon.CalculateUpgradedChargeTime(PurchasableWeapon.Level), "F2", "s");

        if (CooldownTimeLabel)
            CooldownTimeLabel.text = WrapProperty(weapon.CoolDownTime, weapon.CalculateUpgradedCoolDownTime(PurchasableWeapon.Level), "F2", "s");
        
        if (DamageLabel)
            DamageLabel.text = WrapProperty(weapon.Damage * 10, weapon.CalculateUpgradedDamage(PurchasableWeapon.Level) * 10, "N0", string.Empty);
    }
}

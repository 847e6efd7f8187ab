/*
 * Holds a weapon's base stats and computes upgraded values from a level and the bonuses in
 * GameData, with one weapon's bonuses scaled down; a name-based comparer lets weapons be matched
 * by WeaponName.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponModel : BaseItemModel
{
    public string WeaponName;
    public string ShotType;
    public float Damage;
    public float CoolDownTime;
    public float ChargeTime;
    public float ShotForce;
    public int ShotLimit;
    public int ShotsPerFire;
    public bool IsAutoFire;
    public bool IsChargeRequired;
    public bool HasFullChargeBonus;

    static readonly IEqualityComparer<WeaponModel> WeaponNameComparerInstance = new WeaponNameEqualityComparer();

    #region Upgrades

    public float CalculateUpgradedDamage(int level)
    {
        // Reads bonuses from ThisObvador.Instance, so that instance must have GameData loaded.
        return CalcBonus(Damage, level, ThisObvador.Instance.GameData.WeaponDamageBonus);
    }

    public float CalculateUpgradedCoolDownTime(int level)
    {
        // Cooldown never drops below 0.1 and charge time never below 0, however high the level.
        return Mathf.Clamp(CalcBonus(CoolDownTime, level, ThisObvador.Instance.GameData.WeaponCoolDownTimeBonus), 0.1f, float.MaxValue);
    }

    public float CalculateUpgradedChargeTime(int level)
    {
        return Mathf.Clamp(CalcBonus(ChargeTime, level, ThisObvador.Instance.GameData.WeaponChargeTimeBonus), 0, float.MaxValue);
    }

    public float CalculateUpgradedShotForce(int level)
    {
        return CalcBonus(ShotForce, level, ThisObvador.Instance.GameData.WeaponShotForceBonus);
    }

    public int CalculateUpgradedShotsPerFire(int level)
    {
        return CalcBonus(ShotsPerFire, level, ThisObvador.Instance.GameData.WeaponShotsPerFireBonus);
    }

    private float WeaponUpgradeModifer
    {
        get
        {
            // Case-insensitive match: for "spartanlaser", every bonus is multiplied by 0.6, so a
            // bonus of 0.1 becomes 0.06.
            return this.WeaponName.Equals("spartanlaser", System.StringComparison.OrdinalIgnoreCase) ? 0.6f : 1f;
        }
    }

    protected override float CalcBonus(float value, int level, float bonus)
    {
        // Both overloads pass the scaled bonus to the base calculation, so float and int stats are
        // scaled alike.
        return base.CalcBonus(value, level, bonus * this.WeaponUpgradeModifer);
    }

    protected override int  CalcBonus(int value, int level, float bonus)
    {
        return base.CalcBonus(value, level, bonus * this.WeaponUpgradeModifer);
    }

    #endregion

    public static IEqualityComparer<WeaponModel> WeaponNameComparer { get { return WeaponNameComparerInstance; } }
    sealed class WeaponNameEqualityComparer : IEqualityComparer<WeaponModel>
    {
        /// <summary>
        /// Two weapons are equal when they are the same reference, or when both are non-null and
        /// share runtime type and WeaponName; the hash uses only WeaponName, so equal weapons hash
        /// alike.
        /// </summary>
        public bool Equals(WeaponModel x, WeaponModel y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;
            return string.Equals(x.WeaponName, y.WeaponName);
        }

        public int GetHashCode(WeaponModel obj)
        {
            return obj.WeaponName == null ? 0 : obj.WeaponName.GetHashCode();
        }
    }
}

using System;
using System.Collections.Generic;
using ValdaRix.Models;

public class ShipModel :BaseItemModel
{
    /// <summary>
    /// The acceleration of the ship in metres per second per second: ie. how quickly the ship builds speed. 
    /// </summary>
    public float Acceleration;
    /// <summary>
    /// The unique name of the ship
    /// </summary>
    public string ShipName;
    /// <summary>
    /// The top speed of the ship in metres per second
    /// </summary>
    public float TopSpeed;
    /// <summary>
    /// The maximum number of weapon power up slots this ship has
    /// </summary>
    public int MaxSlots;
    /// <summary>
    /// The amount of health of the ship
    /// </summary>
    public float Health;

    public float CalculateUpgradedAcceleration(int level)
    {
        return CalcBonus(Acceleration, level, ThisObvador.Instance.GameData.ShipAccelerationBonus);
    }

    public float CalculateUpgradedTopSpeed(int level)
    {
        return CalcBonus(TopSpeed,level, ThisObvador.Instance.GameData.ShipTopSpeedBonus);
    }

    public float CalculateUpgradedHealth(int level)
    {
        // The result is scaled to a tenth after the bonus; with Health 500 the base before
        // upgrades becomes 50.
        return CalcBonus(Health, level, ThisObvador.Instance.GameData.ShipHealthBonus)*.1f;
    }

    #region Ship Name Comparer
    /// <summary>
    /// A single shared instance, since the comparer holds no state.
    /// </summary>
    private static readonly IEqualityComparer<ShipModel> ShipNameComparerInstance = new ShipNameEqualityComparer();
    /// <summary>
    /// Gets an object that can be used to compare two shipmodel objects to determine if the ShipName is the same
    /// </summary>
    /// <value></value>
    public static IEqualityComparer<ShipModel> ShipNameComparer 
    {
        get 
        {
        return ShipNameComparerInstance;
        }
    }

    private sealed class ShipNameEqualityComparer : IEqualityComparer<ShipModel> {
        public bool Equals(ShipModel x, ShipModel y) {
        if (ReferenceEquals(x, y)) return true;
        if (ReferenceEquals(x, null)) return false;
        if (ReferenceEquals(y, null)) return false;
        // Models of different runtime types are never equal, even when their ShipName matches.
        if (x.GetType() != y.GetType()) return false;
        return string.Equals(x.ShipName, y.ShipName);
        }

        public int GetHashCode(ShipModel obj) {
        // A null ShipName hashes to 0, which agrees with Equals treating two null names as equal.
        return (obj.ShipName != null ? obj.ShipName.GetHashCode() : 0);
        }
    }
    #endregion
}

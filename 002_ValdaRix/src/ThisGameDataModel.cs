using System.Collections.Generic;

/// <summary>
/// Tunable settings shared by every player; the upgrade bonus factors below are passed to CalcBonus
/// when ship and weapon stats are built, so changing them shifts all upgraded stats at once.
/// </summary>
public class ThisGameDataModel : ValdaRix.Models.GameDataModel<ThisObvadorUser, ThisObvadorUserData>
{
/// <summary>
/// The amount to multiple the current currency by
///  </summary>
	public float CurrentAmountMultiplier = 5;
	/// <summary>
	/// The multiplier for the number of levels too
	/// </summary>
	public float LevelComboMultiplier = 0.1f;
	/// <summary>
	/// The amount the user needs to get for each Facebook invite they accept.
	/// </summary>
	public int FacebookInviteBonus = 10000;
	/// <summary>
	/// The multiplier of the Player against every other ship
	/// </summary>
	public float PlayerModifier = 1.5f;
	/// <summary>
	/// The starting currency for all new users
	/// </summary>
	public int StartingCurrency = 10000;
	/// <summary>
	/// List of the power up names and prices
	/// </summary>
	public Dictionary<string, int> PowerUpPrices = new Dictionary<string, int>();
	/// <summary>
	/// The factor of the ship price that a slot costs
	/// </summary>
	public float SlotPriceFactor = .5f;
	/// <summary>
	/// Every ship must be looked up by ShipName, and exactly one entry must have Order 0, or
	/// GetDefaultShip throws.
	/// </summary>
	public ShipModel[] Ships;
	/// <summary>
	/// Exactly one weapon must have Order 0, or GetDefaultWeapon throws.
	/// </summary>
	public WeaponModel[] Weapons;
	/// <summary>
	/// Flag to indicate if content can be shared
	/// </summary>
	public bool AllowShare;
	/// <summary>
	/// The level the user has to get to for the free app
	/// </summary>
	public int FreemiumTrialLevel;
	/// <summary>
	/// The multiplier to get for the video
	/// </summary>
	public int VideoMultiplier;
	/// <summary>
	/// The event that has been requested to be crossed promoted
	/// </summary>
	public string CrossEvent;

	/// <summary>
	/// The number of times the user has requested a cross event throughout. Inactive accounts will get rest time
	/// </summary>
	public int CrossEventCount = -1;
	/// <summary>
	/// The amount of the bonus the player gets for liking
	/// </summary>
	public int LikeBonus = 1000;
	/// <summary>
	/// The starting factor the turrets can buy at
	/// </summary>
	public int BaseTurretPrice = 2000;
	/// <summary>
	/// The price of the turret increase at eaach turret level
	/// </summary>
	public int TurretPriceFactor = 75;
	/// <summary>
	/// The factor of the percentage of health the turrets upgrade by at each level
	/// </summary>
	public float TurretHealthFactor = .10f;
    /// <summary>
    /// The number of upgrades the user has.
    /// </summary>
    public int UpgradeCount = 99;
    /// <summary>
    /// The factor to driver the weapon/ship upgrade price
    /// </summary>
    public float UpgradePriceFactor = .1f;
    /// <summary>
    /// The factor to add to the weapon shot force
    /// </summary>
    public float WeaponShotForceBonus = .1f;
    /// <summary>
    /// The factor to add to the number of shots per fre
    /// </summary>
    public float WeaponShotsPerFireBonus = .2f;
    /// <summary>
    /// The factor to subtract from the charge time
    /// </summary>
    public float WeaponChargeTimeBonus = -.1f;
    /// <summary>
    /// The factor to subtract from the cooldown time
    /// </summary>
    public float WeaponCoolDownTimeBonus = -.1f;
    /// <summary>
    /// The factor to add to the damage of the weapon
    /// </summary>
    public float WeaponDamageBonus = .2f;
    /// <summary>
    /// The factor to add to the acceleration of the ship upgrade
    /// </summary>
    public float ShipAccelerationBonus = .1f;
    /// <summary>
    /// The factor to add to the top speed of the ship upgrade
    /// </summary>
    public float ShipTopSpeedBonus = .1f;
    /// <summary>
    /// The factor to add to the health of the ship upgrade
    /// </summary>
    public float ShipHealthBonus = .2f;
}

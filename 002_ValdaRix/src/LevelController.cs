/*
 * Builds a level's enemy wave once game data is available. Enemy count, health, damage, stun time,
 * weapon and ship are all derived from the level number, and each enemy is created with its ship.
 * The crystals each enemy will drop are made up front and bound so that collecting one adds
 * currency and session stats. A subscription on each enemy spawns its own crystal list around it
 * shortly after it dies, and SpawnCurrencies staggers those crystals in time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;
using ValdaRix.Extensions;
using UniRx;
using Random = UnityEngine.Random;

public class LevelController : LevelControllerBase 
{
	private const double CURRENCY_SPAWN_INTERVAL = 0.1;
	/// <summary>
	/// Levels are grouped in threes. (LevelNumber - 1) % 3 gives the position within a group, and
	/// LevelNumber / 3 drives weapon, ship and currency scaling.
	/// </summary>
	public const int LEVEL_TIERS = 3;
	private const string CURRENCY_CONTAINER = "Currency Container";
	/// <summary>
	/// Stun time drops by 1/30 per level and stays at the 0.01 floor from level 30 on.
	/// </summary>
	private const float STUN_LEVEL = 30;
	private const float ENEMIES = 6;

	public LevelController()
    {

    }

    public override void InitializeLevel(LevelViewModel level)
    {
    }

    public override void PrepLevel(LevelViewModel level)
    {
	    base.PrepLevel(level);
	    // Level 0 and below get no enemies. All other work is deferred until game data is
	    // available.
	    if (level.LevelNumber > 0)
	    {
			ThisObvador.Instance.DoWhenGotGameData(this, (d) =>
			{
				int bossLevelFractions = level.LevelNumber / LEVEL_TIERS;
				bool isBoss = level.IsBossLevel;
				int increaseLevel = level.LevelNumber + (isBoss ? Random.Range(1, 3) : 0);
				int enemiesIncreaseFactorLevel = (level.LevelNumber - 1) % LEVEL_TIERS;
				// Non-boss counts are 6 - 2×(position+1) plus an int Random.Range of 0 to 2: that
				// gives 4-6, 2-4 or 0-2 enemies. Boss levels get 1-3 enemies.
				float enemyCount = isBoss ? Random.Range(1, 4) : ENEMIES - (enemiesIncreaseFactorLevel + 1) * 2 + Random.Range(0, 3);
				// Total health (1 + increaseLevel) and one weapon's damage are split across the
				// enemies. At level 4 with 4 enemies, each gets 1.25 health and a 0.25 damage
				// factor.
				float enemyHealth = (1 + increaseLevel) / enemyCount;
				float enemyDamage = 1f / enemyCount;
				// Crystals per enemy are 4, 6 or 8 by position within the group, doubled on boss
				// levels.
				int currencyCountPerEnemy = (enemiesIncreaseFactorLevel + 2) * 2 * (isBoss ? 2 : 1);

				float currentStunTime = Mathf.Max(1f - level.LevelNumber / STUN_LEVEL, 0.01f);

				var weapons = ThisObvador.Instance.Weapons.OrderBy(s => s.Order).ToArray();
				var ships = ThisObvador.Instance.Ships.OrderBy(s => s.Order).ToArray();

				// The weapon cycles with bossLevelFractions, and each full cycle raises
				// weaponFractions, which shifts the ship pick. Example: 4 weapons and at least 4
				// ships at level 13 give fractions 4, weapon 0, weaponFractions 1, shipIndex 2 and
				// bossShipIndex 3.
				int currentWeaponIndex = bossLevelFractions % ThisObvador.Instance.Weapons.Length;
				WeaponModel currentWeapon = weapons[currentWeaponIndex];
				int weaponFractions = bossLevelFractions / ThisObvador.Instance.Weapons.Length;
				int shipIndex = (weaponFractions + 1) % ThisObvador.Instance.Ships.Length;
				int bossShipIndex = (shipIndex + 1) % ThisObvador.Instance.Ships.Length;

				// Only the first enemy of a boss level uses shipIndex. Because the int
				// Random.Range excludes its upper bound, the others pick indices 1 through
				// bossShipIndex - 1.
				for (int i = 0; i < enemyCount; i++)
				{
					// Choose random ship for enemy. skip 0 - users.
					ShipModel modelShip = ships[isBoss ? shipIndex : UnityEngine.Random.Range(1, bossShipIndex)];

					EnemyViewModel enemy = new EnemyViewModel(new EnemyController(), true);
					enemy.StunTime = currentStunTime;
					enemy.IsBoss = isBoss;
					enemy.AutoShoot = true; // Properties of ...Custom can't be set in Inspector
					enemy.AutoTarget = true; // Properties of ...Custom can't be set in Inspector
					UserShipData userShipData = new UserShipData();
					userShipData.ShipName = modelShip.ShipName;
					enemy.Ship = modelShip.CreateShipViewModel().LoadPlayerSlots(currentWeapon, null, userShipData, weaponFractions);

					enemy.Ship.Weapon.DamageProperty.ResetValue(enemy.Ship.Weapon.Damage * enemyDamage);
					enemy.Ship.MaxHealthProperty.ResetValue(enemyHealth);
					enemy.Ship.HealthProperty.ResetValue(enemyHealth);

					Transform currencyContainer = ObvadorExtensions.GetContainer(GameManager.ActiveSceneManager, CURRENCY_CONTAINER);

					int levelMultipliers = level.ParentGameRoot.SessionStats == null
						? 0
						: GameSessionStats.LevelStreak;
					// Example: level 4 with amount multiplier 1.5 gives ceil(6) × 2 = 12. A streak
					// of 2 with combo multiplier 0.25 adds ceil(6) = 6, and with no session the
					// bonus is 0.
					int baseAmount = Mathf.CeilToInt(level.LevelNumber * ThisObvador.Instance.GameData.CurrentAmountMultiplier) * (bossLevelFractions + 1);
					int comboBonus = Mathf.CeilToInt(baseAmount * levelMultipliers * ThisObvador.Instance.GameData.LevelComboMultiplier);

					List<CrystalViewModel> currencies = new List<CrystalViewModel>();
					for (int j = 0; j < currencyCountPerEnemy; j++)
					{
						CrystalViewModel crystal = new CrystalViewModel(new CrystalController(), true);
						crystal.BaseAmount = baseAmount;
						crystal.ComboBonus = comboBonus;

						ViewBindings.BindCommandExecuted(crystal, crystal.Collect, delegate
						{
							ThisObvador.Instance.AddCurrency(crystal.BaseAmount + crystal.ComboBonus);
							// The stats use the values captured when the level was built, not any
							// later change to crystal.BaseAmount; with no session tracked there are none.
							if (level.ParentGameRoot.SessionStats != null)
							{
								level.ParentGameRoot.SessionStats.CurrencyCollected += baseAmount;
								level.ParentGameRoot.SessionStats.ComboBonus += comboBonus;
							}
						});

						currencies.Add(crystal);
					}

					// Each enemy captures its own crystal list here. The crystals appear only once
					// its state turns Dead, plus 0.2 seconds.
					enemy.TargeterStateProperty.Where(s => (s is Dead)).Delay(TimeSpan.FromSeconds(0.2)).Subscribe(a =>
					{
						SpawnCurrencies(currencies, enemy, currencyContainer);
					});

					level.Enemies.Add(enemy);
					// Cleared after the first pass, so the remaining enemies on a boss level are
					// ordinary ones.
					isBoss = false; // only one
				}
			});
	    }
    }

    private void SpawnCurrencies(List<CrystalViewModel> currencies, EnemyViewModel enemy, Transform currencyContainer)
    {
	    for (int index = 0; index < currencies.Count; index++)
	    {
		    CrystalViewModel crystal = currencies[index];
		    // The offset is a random point within radius 2, from a scalar in -2..2 times a
		    // unit-circle point, with z then set to 0.1.
		    Vector3 offset = (Random.Range(-2f, 2f) * Random.insideUnitCircle);
		    offset.z = 0.1f;
		    // All timers start together, and index × 0.1 s staggers them: four crystals appear at
		    // 0, 0.1, 0.2 and 0.3 seconds.
		    Observable.Timer(TimeSpan.FromSeconds(CURRENCY_SPAWN_INTERVAL * index)).Subscribe(l =>
		    {
			    CrystalView currencyView =
							    (Extensions.InstantiateViewOrGetFromPool(currencyContainer, crystal, enemy.AvatarPosition + offset, default(Quaternion)) as CrystalView);
				if (currencyView != null)
				{
					currencyView.transform.localScale = Vector3.one * Random.Range(currencyView.MinScaleRange, currencyView.MaxScaleRange);
					currencyView.AutoRotation.Rotation.z = Random.Range(-currencyView.ZRange, currencyView.ZRange);
				}
		    });
	    }
    }
}

/*
 * Extension methods that build ship and weapon view models from catalogue models, with stats
 * scaled by an upgrade level read through the shared ThisObvador.Instance singleton. They also
 * fill a ship's slots, one per joystick weapon button, and query which catalogue ships and weapons
 * a user owns. Further methods mark ships as owned and equip them. LoadPlayerSlots relies on
 * CreateWeaponViewModel and then overwrites its upgradeable stats with an explicit level. The last
 * few methods spawn pooled power-up views and find the current or first navigable UI Selectable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Invert.StateMachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;

using Debug = UnityEngine.Debug;

public static class ThisExtensions
{

    public static ShipModel GetDefaultShip(this IEnumerable<ShipModel> ships)
    {
        // Single throws unless exactly one ship has Order 0, so the catalogue must define one
        // default ship.
        return ships.Single(s => s.Order == 0);
    }

    public static WeaponModel GetDefaultWeapon(this IEnumerable<WeaponModel> weapons)
    {
        // As with ships, exactly one weapon must have Order 0 or Single throws.
        return weapons.Single(w => w.Order == 0);
    }
    public static ShipViewModel CreateShipViewModel(this ShipModel ship,ThisObvadorUser user = null)
    {
        var shipViewModel = new ShipController().CreateShip();
        shipViewModel.ShipModel = ship;
        // The level is looked up by ship name, and the user may be null.
        var level = ThisObvador.Instance.GetUpgradeLevel(ship.ShipName, user);
        // Health is a tenth of CalcBonus's result, unlike acceleration and top speed, which use it
        // unscaled.
        shipViewModel.HealthProperty.ResetValue(ship.CalculateUpgradedHealth(level));
        // Max health is copied from the health value just set, so this line must follow the health
        // reset and a new ship starts at full health.
        shipViewModel.MaxHealthProperty.ResetValue(shipViewModel.Health);
        shipViewModel.AccelerationProperty.ResetValue(ship.CalculateUpgradedAcceleration(level));
        shipViewModel.TopSpeedProperty.ResetValue(ship.CalculateUpgradedTopSpeed(level));

        return shipViewModel;
    }

    public static WeaponViewModel CreateWeaponViewModel(this WeaponModel weapon,ThisObvadorUser user = null)
    {
        var weaponViewModel = new WeaponController().CreateWeapon();
        weaponViewModel.WeaponModel = weapon;
        var level = ThisObvador.Instance.GetUpgradeLevel(weapon.WeaponName, user);
        weaponViewModel.ChargeTimeProperty.ResetValue(weapon.CalculateUpgradedChargeTime(level));
        weaponViewModel.CooldownTimeProperty.ResetValue(weapon.CalculateUpgradedCoolDownTime(level));
        weaponViewModel.DamageProperty.ResetValue(weapon.CalculateUpgradedDamage(level));
        weaponViewModel.HasFullChargeBonusProperty.ResetValue(weapon.HasFullChargeBonus);
        weaponViewModel.IsAutoFireProperty.ResetValue(weapon.IsAutoFire);
        weaponViewModel.IsChargeRequiredProperty.ResetValue(weapon.IsChargeRequired);
        weaponViewModel.ShotForceProperty.ResetValue(weapon.CalculateUpgradedShotForce(level));
        weaponViewModel.ShotsPerFireProperty.ResetValue(weapon.CalculateUpgradedShotsPerFire(level));
        return weaponViewModel;
    }

    public static ShotViewModel CreateShotViewModel(this WeaponViewModel weaponViewModel)
    {
        // The controller type is found by name, so ShotType "Laser" looks for "LaserController".
        // If no type resolves, it falls back to the base ShotController.
        var shotType = (Type.GetType(weaponViewModel.WeaponModel.ShotType + "Controller") ?? typeof (ShotController));
        var shotController = shotType.InvokeDefaultConstructor<ShotController>();
        
        // The weapon view model only supplies the type name. The new shot is returned without
        // being linked to it.
        return shotController.CreateShot();
    }

    public static ShipViewModel LoadPlayerSlots(this ShipViewModel shipViewModel, ThisObvadorUser user,
        UserShipData userShipData = null)
    {
        // The level is 0 when Upgrades is null or has no entry for the equipped weapon. For
        // example, Upgrades {"Laser": 3} with "Laser" equipped gives 3.
        var level = user.UserData.Upgrades == null || !user.UserData.Upgrades.ContainsKey(
                        user.UserData.EquippedItems.WeaponName)
                        ? 0
                        : user.UserData.Upgrades[user.UserData.EquippedItems.WeaponName];
        return LoadPlayerSlots(shipViewModel,
            ThisObvador.Instance.GetWeaponByName(user.UserData.EquippedItems.WeaponName, true),
            user.UserData.EquippedItems.GetConsumables(), userShipData, level);
    }

    public static ShipViewModel LoadPlayerSlots(this ShipViewModel shipViewModel, WeaponModel weapon,
        Dictionary<JoystickButton, string> items, UserShipData userShipData,int weaponUpgradeLevel)
    {
        // Clearing first keeps repeated calls from stacking duplicate slots.
        shipViewModel.Slots.Clear();
        for (int i = 0; i < shipViewModel.ShipModel.MaxSlots; i++)
        {
            // WeaponButtons must hold at least MaxSlots entries, or this index is out of range.
            var button = JoystickManager.WeaponButtons[i];
            // A slot is available only when userShipData lists its button. Price is the ship price
            // times SlotPriceFactor, truncated: 999 × 0.5 = 499.5 gives 499.
            shipViewModel.Slots.Add(new SlotViewModel(new SlotController(), true)
            {
                IsAvailable = userShipData != null && userShipData.GetOwnedSlots().Contains(button),
                ConsumableItemID = items != null && items.Count > 0 && items.ContainsKey(button) ? items[button] : null,
                Button = button,
                Price = (int) (shipViewModel.ShipModel.Price*ThisObvador.Instance.GameData.SlotPriceFactor)

            });

        }
        // The view model is built without a user, and the following lines replace its
        // level-dependent stats with weaponUpgradeLevel. The fire-mode flags stay as copied from
        // the model.
        shipViewModel.Weapon = weapon.CreateWeaponViewModel();
        shipViewModel.Weapon.ChargeTimeProperty.ResetValue(shipViewModel.Weapon.WeaponModel.CalculateUpgradedChargeTime(weaponUpgradeLevel));
        shipViewModel.Weapon.CooldownTimeProperty.ResetValue(shipViewModel.Weapon.WeaponModel.CalculateUpgradedCoolDownTime(weaponUpgradeLevel));
        shipViewModel.Weapon.DamageProperty.ResetValue(shipViewModel.Weapon.WeaponModel.CalculateUpgradedDamage(weaponUpgradeLevel));
        shipViewModel.Weapon.ShotForceProperty.ResetValue(shipViewModel.Weapon.WeaponModel.CalculateUpgradedShotForce(weaponUpgradeLevel));
        shipViewModel.Weapon.ShotsPerFireProperty.ResetValue(shipViewModel.Weapon.WeaponModel.CalculateUpgradedShotsPerFire(weaponUpgradeLevel));
        return shipViewModel;
    }

    public static List<ShipModel> GetOwnedShipModels(this ThisObvadorUserData data)
    {
        // Results keep catalogue order. Owned names with no matching catalogue ship are dropped.
        return
            ThisObvador.Instance.Ships.Where(s => data.OwnedShips.Any(o => o.ShipName == s.ShipName)).ToList();
    }

    public static List<WeaponModel> GetOwnedWeaponModels(this ThisObvadorUserData data)
    {
        return ThisObvador.Instance.Weapons.Where(w => data.OwnedWeaponNames.Contains(w.WeaponName)).ToList();
    }

    public static void SetShipAsOwned(this ThisObvadorUser user, string shipName)
    {


        // The entry is added only if no owned ship already has this name, so repeated calls add
        // nothing new.
        if (user.UserData.OwnedShips.All(s => s.ShipName != shipName))
        {
            user.UserData.OwnedShips.Add(new UserShipData() {ShipName = shipName});
        }
    }

    public static void EquipShip(this ThisObvadorUser user, string shipName, bool reportEvent = true)
    {
        user.EquipShip(ThisObvador.Instance.GetShipByName(shipName, true), reportEvent);
    }

    public static void EquipShip(this ThisObvadorUser user, ShipModel ship, bool reportEvent = true)
    {
        if(reportEvent)
            ThisObvador.Instance.ReportEvent("EquipShip",ship.DisplayName);
        user.SetShipAsOwned(ship.ShipName);
        user.UserData.EquippedItems.ShipName = ship.ShipName;
        // Equipping a ship resets the weapon to the first owned weapon name, and First throws if
        // none is owned. Consumables are cleared too.
        user.UserData.EquippedItems.WeaponName = user.UserData.OwnedWeaponNames.First();
        user.UserData.EquippedItems.ConsumableNames.Clear();
    }


    public static void SpawnAndActivatePowerUp(this PowerUpViewModel powerUp, Transform container, TargeterView affectedTargeterView)
    {
        PowerUpView randomPowerUpView = container.InstantiateViewOrGetFromPool(powerUp) as PowerUpView;

        if (randomPowerUpView != null)
        {
            // When the power-up turns InActive, its view goes back to the pool. The Unity bool
            // check skips views already destroyed. The subscription is disposed with whichever of
            // the power-up, view or game object goes first.
            powerUp.PowerUpStateProperty.Where(s => s is InActive).Subscribe(_ =>
            {
                if (randomPowerUpView)
                {
                    ObjectPooler.Instance.PoolObject(randomPowerUpView.gameObject);
                }
            }).DisposeWith(powerUp).DisposeWith(randomPowerUpView).DisposeWith(randomPowerUpView.gameObject);
            // Subscribing before OnCollected means a state change made synchronously during
            // collection is still caught.
            randomPowerUpView.OnCollected(affectedTargeterView);
        }
        else
        {
            Debug.LogError("View was supposed to be a PowerUpView");
        }
    }
    /// <summary>
    /// Gets the current selected object in the hierarchy, if there is no selected first selectable is returned
    /// </summary>
    /// <param name="events">The events.</param>
    /// <returns></returns>
    public static Selectable GetCurrentSelection(this EventSystem events)
    {
        // The selected object is used only if it is active in the hierarchy; otherwise the first
        // navigable selectable is returned. A selected object without a Selectable component
        // yields null.
        return EventSystem.current.currentSelectedGameObject && events.currentSelectedGameObject.activeInHierarchy ? events.currentSelectedGameObject.GetComponent<Selectable>() : events.GetFirstSelectableObject() as Selectable;
    }
    /// <summary>
    /// Gets the first selectable object within the hierarchy
    /// </summary>
    /// <param name="events"></param>
    /// <returns></returns>
    public static Selectable GetFirstSelectableObject(this EventSystem events)
    {
        // This scans scene objects and returns null when none has navigation enabled and is
        // active. Which one counts as first follows the order FindObjectsOfType returns.
        return
            UnityEngine.Object.FindObjectsOfType<Selectable>()
                .FirstOrDefault(s => s.navigation.mode != Navigation.Mode.None && s.gameObject.activeInHierarchy);
    }




}

/*
 * Drives the ship customization menu: it loads one player's ships, weapons and consumables into
 * the ShipCustomization view model, reacts to equip, slot, buy and upgrade commands, and writes
 * the player back to the game data. LoadPlayerCustomization first runs Init, which arms a
 * save-on-leave subscription and initializes the store, then resolves the player by number and
 * rebuilds the lists before the equipped ship, weapon and slots. Work that needs game data goes
 * through ThisObvador.Instance.DoWhenGotGameData, and its callback receives that data. Purchases
 * go through the Soomla store inventory, while items already owned are sent to upgrading instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Utilities;
using UniRx;
using UnityEngine.Events;

public class ShipCustomizationController : ShipCustomizationControllerBase
{
	/// <summary>
	/// Subscription that saves the customization when the menu leaves the customize or players
	/// stages; replaced on each Init so only one stays live.
	/// </summary>
	private IDisposable onQuitToMenu;

	public override void InitializeShipCustomization(ShipCustomizationViewModel shipCustomization)
	{
	}

	public override void LoadPlayerCustomization(ShipCustomizationViewModel shipCustomization, int playerNumber)
	{
		base.LoadPlayerCustomization(shipCustomization, playerNumber);
		Init();
		// Stored so SavePlayerCustomizations knows whether to write back to the logged-in user or
		// to an entry in OtherUsers.
		shipCustomization.PlayerNumber = playerNumber;
		ThisObvador.Instance.DoWhenGotGameData(this, gameData => {
			LoadPlayerCustomization(playerNumber);
		}, true);
	}

	public override void SavePlayerCustomizations(ShipCustomizationViewModel shipCustomization)
	{
		base.SavePlayerCustomizations(shipCustomization);
		ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
		{
			// Player 1 is the logged-in user; any other number is written into OtherUsers under
			// that number, then everything is synced.
			if (shipCustomization.PlayerNumber == 1)
			{
				ThisObvador.Instance.GameData.LoggedInUser = shipCustomization.Player;
			}
			else
			{
				ThisObvador.Instance.OtherUsers[shipCustomization.PlayerNumber] = shipCustomization.Player;
			}
			ThisObvador.Instance.SyncData(true);
		}, true);
	}

	public override void EquipWeapon(ShipCustomizationViewModel shipCustomization, EquippableWeaponViewModel equippableWeapon)
	{
		base.EquipWeapon(shipCustomization, equippableWeapon);
		// Both the view model and the persisted EquippedItems are updated, and the equipped ship,
		// weapon and next-item offers are then rebuilt from that data.
		shipCustomization.EquippedWeapon = equippableWeapon;
		shipCustomization.Player.UserData.EquippedItems.WeaponName = equippableWeapon.Weapon.WeaponModel.WeaponName;
		ThisObvador.Instance.DoWhenGotGameData(shipCustomization, InitEquippedShipAndWeaponSlots, true);
		ThisObvador.Instance.ReportEvent("EquipWeapon",
			equippableWeapon.Weapon.WeaponModel.WeaponName);
	}

	public override void PutConsumableInSlot(ShipCustomizationViewModel shipCustomization, string consumableItemId)
	{
		base.PutConsumableInSlot(shipCustomization, consumableItemId);
		if (shipCustomization.SelectedWeaponSlot != null)
		{
			// Single throws if no consumable, or more than one, has this id, so the id must come
			// from the list built by InitConsumables.
			shipCustomization.SelectedWeaponSlot.Consumable = shipCustomization.EquippableConsumables.Single(c => c.ItemId == consumableItemId);
			// The choice is also persisted in EquippedItems, keyed by the slot's Button.
			shipCustomization.Player.UserData.EquippedItems.SetConsumable(shipCustomization.SelectedWeaponSlot.Button, consumableItemId);
			ThisObvador.Instance.ReportEvent("PutConsumableInSlot",
				consumableItemId);
		}
		else
		{
			// Reached after InitWeapons clears the selected slot, until the user picks a slot
			// again.
			FireLinerPopUp.ShowSimplePopUp("Slot", "You need to select a slot first");
		}
	}

	public override void SelectSlot(ShipCustomizationViewModel shipCustomization, SlotViewModel slot)
	{
		base.SelectSlot(shipCustomization, slot);
		shipCustomization.SelectedWeaponSlot = slot;
	}

	public override void EquipShip(ShipCustomizationViewModel shipCustomization, ShipViewModel ship)
	{
		base.EquipShip(shipCustomization, ship);
		shipCustomization.Player.EquipShip(ship.ShipModel, true);
		ThisObvador.Instance.DoWhenGotGameData(shipCustomization, InitEquippedShipAndWeaponSlots, true);
	}

	public override void BuyNextWeapon(ShipCustomizationViewModel shipCustomization)
	{
		base.BuyNextWeapon(shipCustomization);
		// extraAction runs only after a successful purchase; an item already purchased is upgraded
		// inside BuyItem instead.
		BuyItem(shipCustomization.NextWeapon, item => {
			var equippableWeapon = item as EquippableWeaponViewModel;
			if (equippableWeapon != null)
			{
				ThisObvador.Instance.DoWhenGotGameData(shipCustomization, gameData => {
					// After buying, the weapon joins the equippable list and the next-weapon offer
					// is recomputed, so the offer moves past the weapon just bought.
					ThisObvador.Instance.PurchaseWeapon(item.ItemId);
					AddEquippableWeapon(gameData, equippableWeapon);
					GetNextWeapon(gameData);
				}, true);
			}
			else
			{
				UnityEngine.Debug.LogError("Item is not EquippableWeaponViewModel: " + item.ItemId);
			}
		});
	}

	public override void BuyNextShip(ShipCustomizationViewModel shipCustomization)
	{
		base.BuyNextShip(shipCustomization);
		BuyItem(shipCustomization.NextShip, item => {
			var equippableShip = item as EquippableShipViewModel;
			if (equippableShip != null)
			{
				ThisObvador.Instance.DoWhenGotGameData(shipCustomization, gameData => {
					// Ownership is recorded on the logged-in user, not on the customizing player.
					gameData.LoggedInUser.SetShipAsOwned(item.ItemId);
					AddEquippableShip(gameData, equippableShip);
					GetNextShip(gameData);
				}, true);
			}
			else
			{
				UnityEngine.Debug.LogError("Item is not EquippableShipViewModel: " + item.ItemId);
			}
		});
	}

	public override void UpgradeWeapon(ShipCustomizationViewModel shipCustomization, PurchasableWeaponViewModel weapon)
	{
		base.UpgradeWeapon(shipCustomization, weapon);
		ThisObvador.Instance.DoWhenGotGameData(shipCustomization, gameData => {
			UpgradeItem(gameData, weapon);
		}, true);
	}

	public override void UpgradeShip(ShipCustomizationViewModel shipCustomization, PurchasableShipViewModel ship)
	{
		base.UpgradeShip(shipCustomization, ship);
		ThisObvador.Instance.DoWhenGotGameData(shipCustomization, gameData => {
			UpgradeItem(gameData, ship);
		}, true);
	}

	public override void OpenShop(ShipCustomizationViewModel shipCustomization, ShopStage shopStage)
	{
	    base.OpenShop(shipCustomization, shopStage);
		// Switches the main menu to the shop first, then sets which shop page is shown.
		this.ExecuteCommand(MainMenuRoot.ShowMenu, MenuStages.Shop);
		this.ExecuteCommand(ShopRoot.SetShopStage, shopStage);
	}

	/// <summary>
	/// Prices the item, wires its Select and Upgrade commands to EquipWeapon, and appends it to the
	/// equippable list.
	/// </summary>
	void AddEquippableWeapon(ThisGameDataModel gameData, EquippableWeaponViewModel equippableWeapon)
	{
		equippableWeapon.UpdateItemPrice(gameData);
		equippableWeapon.BindCommandExecuted(equippableWeapon.Select, () => {
			this.ExecuteCommand(ShipCustomization.EquipWeapon, equippableWeapon);
		});
		equippableWeapon.BindCommandExecuted(equippableWeapon.Upgrade, () => {
			this.ExecuteCommand(ShipCustomization.EquipWeapon, equippableWeapon);
		});
		ShipCustomization.EquippableWeapons.Add(equippableWeapon);
	}

	/// <summary>
	/// Same wiring as AddEquippableWeapon, but both commands equip the item's Ship.
	/// </summary>
	void AddEquippableShip(ThisGameDataModel gameData, EquippableShipViewModel equippableShip)
	{
		equippableShip.UpdateItemPrice(gameData);
		equippableShip.BindCommandExecuted(equippableShip.Select, () => {
			this.ExecuteCommand(ShipCustomization.EquipShip, equippableShip.Ship);
		});
		equippableShip.BindCommandExecuted(equippableShip.Upgrade, () => {
			this.ExecuteCommand(ShipCustomization.EquipShip, equippableShip.Ship);
		});
		ShipCustomization.EquippableShips.Add(equippableShip);
	}

	/// <summary>
	/// For an unpurchased item, buys it through the Soomla store; on success it marks the item
	/// purchased, refreshes its price and runs extraAction. Running short of currency shows a popup
	/// that can open the currency shop, and any other failure is logged and reported; in both cases
	/// extraAction is skipped. An item already purchased is upgraded instead.
	/// </summary>
	void BuyItem(PurchasableItemViewModel item, Action<PurchasableItemViewModel> extraAction)
	{
		ThisObvador.Instance.DoWhenGotGameData(this, gameData => {
			if (!item.IsPurchased)
			{
				try
				{
					Soomla.Store.StoreInventory.BuyItem(item.ItemId);
					item.IsPurchased = true;
					item.UpdateItemPrice(gameData);
					extraAction(item);
				}
				catch (Soomla.Store.InsufficientFundsException)
				{
					InsufficientFundsPopUp.Show(item.ItemName, item.PriceAmount,
						ThisObvador.Instance.CurrencyBalance,
						new UnityAction(() => this.ExecuteCommand(ShipCustomization.OpenShop, ShopStage.Currency)));
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.LogException(ex);
					FireLinerPopUp.ShowSimplePopUp("Purchase Error",
						"Couldn't buy " + item.ItemName + ", please try again later...");
				}
			}
			else
			{
				UpgradeItem(gameData, item);
			}
		}, true);
	}

	/// <summary>
	/// The UnityAction is the route to the currency shop offered when the upgrade can't be paid
	/// for; OnSuccessfullUpgrade runs after it succeeds.
	/// </summary>
	void UpgradeItem(ThisGameDataModel gameData, PurchasableItemViewModel item)
	{
		item.UpgradeItem(gameData,
			new UnityAction(() => this.ExecuteCommand(ShipCustomization.OpenShop, ShopStage.Currency)),
			OnSuccessfullUpgrade);
	}

	/// <summary>
	/// Copies the new level onto every shown copy of the upgraded item so the list entry, equipped
	/// ship and equipped weapon agree.
	/// </summary>
	void OnSuccessfullUpgrade(ThisGameDataModel gameData, PurchasableItemViewModel item)
	{
		item.UpdateItemPrice(gameData);

		// find and update the lvl of it's visual in the slot
		var itemInSlot =
			(PurchasableItemViewModel)ShipCustomization.EquippableShips.SingleOrDefault(s => s.ItemId == item.ItemId) ??
			ShipCustomization.EquippableWeapons.SingleOrDefault(w => w.ItemId == item.ItemId);
		PurchasableItemViewModel[] allEquipedSlots = { itemInSlot, ShipCustomization.EquippedShip, ShipCustomization.EquippedWeapon };
		// Only entries whose ItemId matches get the new level and price; e.g. upgrading the
		// equipped weapon updates its list entry and EquippedWeapon but leaves EquippedShip
		// unchanged.
		foreach (var purchasableItemViewModel in allEquipedSlots.Where(purchasableItemViewModel => purchasableItemViewModel.ItemId == item.ItemId))
		{
			purchasableItemViewModel.Level = item.Level;	
			purchasableItemViewModel.UpdateItemPrice(gameData);	
		}

	}

	void LoadPlayerCustomization(int playerNumber)
	{
		// Player 1 maps to the logged-in user, other numbers to OtherUsers; an unknown number
		// gives null and only logs an error.
		var playerThatWillCustomize = playerNumber == 1
			? ThisObvador.Instance.LoggedInUser
			: (ThisObvador.Instance.OtherUsers.ContainsKey(playerNumber)
				? ThisObvador.Instance.OtherUsers[playerNumber]
				: null);
		if (playerThatWillCustomize != null)
		{
			ShipCustomization.Player = playerThatWillCustomize;
			// Any player being customized is given the logged-in user's owned ships, weapon names
			// and power-ups.
			ShipCustomization.Player.UserData.OwnedShips = ThisObvador.Instance.LoggedInUser.UserData.OwnedShips;
			ShipCustomization.Player.UserData.OwnedWeaponNames = ThisObvador.Instance.LoggedInUser.UserData.OwnedWeaponNames;
			ShipCustomization.Player.UserData.PowerUps = ThisObvador.Instance.LoggedInUser.UserData.PowerUps;
			ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
			{
				// Order matters: the consumables must exist before InitEquippedShipAndWeaponSlots
				// resolves slot consumables, and the lists are rebuilt before the menu leaves its
				// between-stages state.
				InitShips(gameData);
				InitWeapons(gameData);
				InitConsumables(gameData);
				InitEquippedShipAndWeaponSlots(gameData);
				MainMenuRoot.IsBetweenStages = false;
			}, true);
		}
		else
		{
			UnityEngine.Debug.LogError("No player found: " + playerNumber);
		}
	}

	void Init()
	{
		if (MainMenuRoot != null)
		{
			// Disposing the earlier subscription keeps repeated loads from saving more than once
			// per exit.
			if (this.onQuitToMenu != null)
			{
				this.onQuitToMenu.Dispose();
			}
			this.onQuitToMenu = MainMenuRoot.StageProperty
				.Where(newStage => newStage != MenuStages.CustomizeShip
					&& newStage != MenuStages.Players
					&& MainMenuRoot.StageProperty.LastValue != null
					&& ((MenuStages)MainMenuRoot.StageProperty.LastValue == MenuStages.CustomizeShip
						|| (MenuStages)MainMenuRoot.StageProperty.LastValue == MenuStages.Players))
				.Subscribe(_ => {
					this.ExecuteCommand(ShipCustomization.SavePlayerCustomizations);
				});
		}
		if (ShopRoot != null)
		{
			this.ExecuteCommand(ShopRoot.InitStore);
		}
		else
		{
			UnityEngine.Debug.LogError("NO SHOP!");
		}
	}

	void InitWeapons(ThisGameDataModel gameData)
	{
		// The slots are about to be rebuilt, so any earlier selection is dropped.
		ShipCustomization.SelectedWeaponSlot = null;
		ShipCustomization.EquippableWeapons.Clear();

		var availableWeapons = new List<WeaponModel>();
		availableWeapons.AddRange(ShipCustomization.Player.UserData.GetOwnedWeaponModels());
		// The logged-in user's weapons are added only where WeaponNameComparer finds no match
		// already in the list, so a weapon owned by both appears once.
		availableWeapons.AddRangeDistinct(ThisObvador.Instance.LoggedInUser.UserData.GetOwnedWeaponModels(),
			WeaponModel.WeaponNameComparer);
		// Listed by Order, each marked purchased since it comes from owned weapons.
		foreach (var weapon in availableWeapons.OrderBy(w => w.Order))
		{
			var equippableWeapon = new EquippableWeaponViewModel(new EquippableWeaponController(), true);
			equippableWeapon.ItemId = weapon.WeaponName;
			equippableWeapon.ItemName = weapon.DisplayName;
			equippableWeapon.IsPurchased = true;
			equippableWeapon.Weapon = weapon.CreateWeaponViewModel(ShipCustomization.Player);
			equippableWeapon.IsUsePrefabForVisual = true;
			AddEquippableWeapon(gameData, equippableWeapon);
		}
	}

	void InitShips(ThisGameDataModel gameData)
	{
		ShipCustomization.EquippableShips.Clear();
		var availableShips = new List<ShipModel>();
		// Same merge as InitWeapons, de-duplicated by ShipNameComparer and listed by Order.
		availableShips.AddRange(ShipCustomization.Player.UserData.GetOwnedShipModels());
		availableShips.AddRangeDistinct(ThisObvador.Instance.LoggedInUser.UserData.GetOwnedShipModels(),
			ShipModel.ShipNameComparer);
		foreach (var ship in availableShips.OrderBy(s => s.Order))
		{
			var equippableShip = new EquippableShipViewModel(new EquippableShipController(), true);
			equippableShip.ItemId = ship.ShipName;
			equippableShip.ItemName = ship.DisplayName;
			equippableShip.IsPurchased = true;
			equippableShip.Ship = ship.CreateShipViewModel(ShipCustomization.Player);
			equippableShip.IsUsePrefabForVisual = true;
			AddEquippableShip(gameData, equippableShip);
		}
	}

	void InitConsumables(ThisGameDataModel gameData)
	{
		ShipCustomization.EquippableConsumables.Clear();
		foreach (var powerUp in ShipCustomization.Player.UserData.PowerUps)
		{
			// Enum.Parse throws if a power-up key is not a PowerUpTypes member name.
			var powerUpType = (PowerUpTypes)Enum.Parse(typeof(PowerUpTypes), powerUp.Key);
		    var generatedPowerUp = GameRootController.GeneratePowerUpByTypeOrRandom(powerUpType);
			var equippablePowerUp = new EquippablePowerUpViewModel(new EquippablePowerUpController(), true);
			equippablePowerUp.ItemId = powerUp.Key;
			equippablePowerUp.ItemName = generatedPowerUp.DisplayName;
			equippablePowerUp.ItemDescription = generatedPowerUp.Description;
			// Consumables are marked unpurchased; Amount carries how many the player holds.
			equippablePowerUp.IsPurchased = false;
			equippablePowerUp.Amount = powerUp.Value;
			equippablePowerUp.IsUsePrefabForVisual = true;
			equippablePowerUp.UpdatePrice(gameData);
			equippablePowerUp.BindCommandExecuted(equippablePowerUp.Select, () => {
				this.ExecuteCommand(ShipCustomization.PutConsumableInSlot, equippablePowerUp.ItemId);
			});
			ShipCustomization.EquippableConsumables.Add(equippablePowerUp);
		}
		// The turret is appended after all power-ups under the fixed id "turret", with its count
		// taken from UserData.Turrets.
		var equippableTurret = new EquippableTurretViewModel(new EquippableTurretController(), true);
		equippableTurret.ItemId = "turret";
		equippableTurret.ItemName = "Turret";
		equippableTurret.IsPurchased = false;
		equippableTurret.Amount = ShipCustomization.Player.UserData.Turrets;
		equippableTurret.IsUsePrefabForVisual = true;
		equippableTurret.UpdatePrice(gameData);
		equippableTurret.BindCommandExecuted(equippableTurret.Select, () => {
			this.ExecuteCommand(ShipCustomization.PutConsumableInSlot, equippableTurret.ItemId);
		});
		ShipCustomization.EquippableConsumables.Add(equippableTurret);
	}

	void InitEquippedShipAndWeaponSlots(ThisGameDataModel gameData)
	{
		// Builds the equipped ship from the persisted ship name, loading the player's slot data
		// onto it, and wires its Upgrade command to UpgradeShip.
		var shipName = ShipCustomization.Player.UserData.EquippedItems.ShipName;
		var shipUserData = ShipCustomization.Player.GetOwnedShipByName(shipName);
		var shipModel = ThisObvador.Instance.GetShipByName(shipName);
		var equippedShip = new CustomizableShipViewModel(new CustomizableShipController(), true);
		equippedShip.ItemId = shipName;
		equippedShip.ItemName = shipModel.DisplayName;
		equippedShip.IsPurchased = true;
		equippedShip.IsUpgradable = true;
		equippedShip.Price = shipModel.DisplayName;
		equippedShip.Ship = shipModel.CreateShipViewModel(ShipCustomization.Player).LoadPlayerSlots(ShipCustomization.Player, shipUserData);
		equippedShip.IsUsePrefabForVisual = true;
		equippedShip.UpdateItemPrice(gameData);
		equippedShip.BindCommandExecuted(equippedShip.Upgrade, () => {
			this.ExecuteCommand(ShipCustomization.UpgradeShip, equippedShip);
		});
		ShipCustomization.EquippedShip = equippedShip;
		// Builds the equipped weapon the same way from the persisted weapon name.
		var weaponName = ShipCustomization.Player.UserData.EquippedItems.WeaponName;
		var weaponModel = ThisObvador.Instance.GetWeaponByName(weaponName);
		var equippedWeapon = new EquippableWeaponViewModel(new EquippableWeaponController(), true);
		equippedWeapon.ItemId = weaponName;
		equippedWeapon.ItemName = weaponModel.DisplayName;
		equippedWeapon.IsPurchased = true;
		equippedWeapon.IsUpgradable = true;
		equippedWeapon.Weapon = weaponModel.CreateWeaponViewModel(ShipCustomization.Player);
		equippedWeapon.IsUsePrefabForVisual = true;
		equippedWeapon.UpdateItemPrice(gameData);
		ShipCustomization.EquippedWeapon = equippedWeapon;
		// These read the Order of EquippedWeapon and EquippedShip, so they must run after both are
		// set.
		GetNextWeapon(gameData);
		GetNextShip(gameData);
		foreach (var slot in ShipCustomization.EquippedShip.Ship.Slots)
		{
			if (!string.IsNullOrEmpty(slot.ConsumableItemID))
			{
				// Restores each slot's saved consumable from the consumables list; Single throws
				// if that id is missing there.
				slot.Consumable = ShipCustomization.EquippableConsumables.Single(c => c.ItemId == slot.ConsumableItemID);
			}
			// The local copy keeps each handler bound to its own slot.
			var selectedSlot = slot;
		    slot.BindCommandExecuted(slot.Select, () =>
		    {
		        ExecuteCommand(ShipCustomization.SelectSlot, selectedSlot);
		    });
		}
	}

	/// <summary>
	/// Offers the lowest-Order weapon above the equipped one that the player doesn't own; e.g. with
	/// Orders 1 to 4, Order 2 equipped and Order 3 owned, the offer is Order 4. With none left,
	/// NextWeapon becomes null.
	/// </summary>
	void GetNextWeapon(ThisGameDataModel gameData)
	{
		EquippableWeaponViewModel nextWeapon;
		WeaponModel nextWeaponModel = ThisObvador.Instance.Weapons.OrderBy(w => w.Order)
			.FirstOrDefault(w => w.Order > ShipCustomization.EquippedWeapon.Order && !ShipCustomization.Player.UserData.OwnedWeaponNames.Contains(w.WeaponName));
		if (nextWeaponModel != null)
		{
			nextWeapon = new EquippableWeaponViewModel(new EquippableWeaponController(), true);
			nextWeapon.ItemId = nextWeaponModel.WeaponName;
			nextWeapon.ItemName = nextWeaponModel.DisplayName;
			nextWeapon.IsPurchased = ShipCustomization.Player.UserData.OwnedWeaponNames.Contains(nextWeaponModel.WeaponName);
			nextWeapon.IsUpgradable = true;
			nextWeapon.Weapon = nextWeaponModel.CreateWeaponViewModel(ShipCustomization.Player);
			nextWeapon.IsUsePrefabForVisual = true;
		}
		else
		{
			nextWeapon = null;
		}
		if (nextWeapon != null)
		{
			nextWeapon.UpdateItemPrice(gameData);
		}
		ShipCustomization.NextWeapon = nextWeapon;
	}

	void GetNextShip(ThisGameDataModel gameData)
	{
		EquippableShipViewModel nextShip;
		// Same rule as GetNextWeapon: the lowest-Order ship above the equipped ship whose name is
		// absent from OwnedShips, or null when none remains.
		ShipModel nextShipModel = ThisObvador.Instance.Ships.OrderBy(s => s.Order)
			.FirstOrDefault(s => s.Order > ShipCustomization.EquippedShip.Order && ShipCustomization.Player.UserData.OwnedShips.All(o => o.ShipName != s.ShipName));
		var nextShipUserData = nextShipModel == null
								? null
								: ShipCustomization.Player.GetOwnedShipByName(nextShipModel.ShipName);
		if (nextShipModel != null)
		{
			nextShip = new EquippableShipViewModel(new EquippableShipController(), true);
			nextShip.ItemId = nextShipModel.ShipName;
			nextShip.ItemName = nextShipModel.DisplayName;
			nextShip.IsPurchased = nextShipUserData != null;
			nextShip.IsUpgradable = true;
			nextShip.Ship = nextShipModel.CreateShipViewModel(ShipCustomization.Player).LoadPlayerSlots(ShipCustomization.Player, nextShipUserData);
			nextShip.IsUsePrefabForVisual = true;
		}
		else
		{
			nextShip = null;
		}
		if (nextShip != null)
		{
			nextShip.UpdateItemPrice(gameData);
		}
		ShipCustomization.NextShip = nextShip;
	}
}

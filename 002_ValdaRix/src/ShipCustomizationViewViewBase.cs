/*
 * Connects a ship-customization screen to its view model. Three collections (equippable weapons,
 * ships and consumables) are mirrored as child views, five properties (equipped ship and weapon,
 * selected weapon slot, next weapon and next ship) feed typed change handlers, and nine commands
 * feed no-argument executed hooks. Every change and executed hook is an empty virtual method for
 * subclasses to override. Every binding has a public bool flag, true by default, that Bind checks
 * before wiring it. The model comes from the ShipCustomizationController resolved in
 * GameManager.Container.
 */
using UnityEngine;

/// <summary>
/// Bind reads every property and command from ShipCustomization, so that must be the bound view
/// model before Bind runs.
/// </summary>
public class ShipCustomizationViewViewBase : ShipCustomizationViewBase
{
	/// <summary>
	/// Each collection has a Transform container and a SceneFirst bool, handed unchanged to
	/// BindToViewCollection together with its factory and add/remove hooks.
	/// </summary>
	[UFGroup("EquippableWeapons")]
	[HideInInspector]
	public bool _EquippableWeaponsSceneFirst;

	[HideInInspector]
	[UFGroup("EquippableWeapons")]
	public Transform _EquippableWeaponsContainer;

	[HideInInspector]
	[UFGroup("EquippableShips")]
	public bool _EquippableShipsSceneFirst;

	[UFGroup("EquippableShips")]
	[HideInInspector]
	public Transform _EquippableShipsContainer;

	[UFGroup("EquippableConsumables")]
	[HideInInspector]
	public bool _EquippableConsumablesSceneFirst;

	[HideInInspector]
	[UFGroup("EquippableConsumables")]
	public Transform _EquippableConsumablesContainer;

	/// <summary>
	/// All seventeen binding switches default to true and are hidden from the default inspector; a
	/// false switch makes Bind skip that one binding, leaving its handler unwired.
	/// </summary>
	[HideInInspector]
	[UFToggleGroup("EquippedShip")]
	public bool _BindEquippedShip = true;

	[HideInInspector]
	[UFToggleGroup("EquippableWeapons")]
	public bool _BindEquippableWeapons = true;

	[HideInInspector]
	[UFToggleGroup("SelectedWeaponSlot")]
	public bool _BindSelectedWeaponSlot = true;

	[UFToggleGroup("EquippableShips")]
	[HideInInspector]
	public bool _BindEquippableShips = true;

	[UFToggleGroup("EquipShip")]
	[HideInInspector]
	public bool _BindEquipShip = true;

	[UFToggleGroup("LoadPlayerCustomization")]
	[HideInInspector]
	public bool _BindLoadPlayerCustomization = true;

	[UFToggleGroup("EquippableConsumables")]
	[HideInInspector]
	public bool _BindEquippableConsumables = true;

	[HideInInspector]
	[UFToggleGroup("PutConsumableInSlot")]
	public bool _BindPutConsumableInSlot = true;

	[HideInInspector]
	[UFToggleGroup("EquipWeapon")]
	public bool _BindEquipWeapon = true;

	[UFToggleGroup("EquippedWeapon")]
	[HideInInspector]
	public bool _BindEquippedWeapon = true;

	[HideInInspector]
	[UFToggleGroup("SelectSlot")]
	public bool _BindSelectSlot = true;

	[UFToggleGroup("NextWeapon")]
	[HideInInspector]
	public bool _BindNextWeapon = true;

	[UFToggleGroup("NextShip")]
	[HideInInspector]
	public bool _BindNextShip = true;

	[HideInInspector]
	[UFToggleGroup("UpgradeWeapon")]
	public bool _BindUpgradeWeapon = true;

	[HideInInspector]
	[UFToggleGroup("BuyNextShip")]
	public bool _BindBuyNextShip = true;

	[UFToggleGroup("UpgradeShip")]
	[HideInInspector]
	public bool _BindUpgradeShip = true;

	[UFToggleGroup("BuyNextWeapon")]
	[HideInInspector]
	public bool _BindBuyNextWeapon = true;

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<ShipCustomizationController>());
	}

	/// <summary>
	/// Receives the new equipped ship; the handler is empty here, so without an override the
	/// binding has no visible effect.
	/// </summary>
	public virtual void EquippedShipChanged(CustomizableShipViewModel value)
	{
	}

	/// <summary>
	/// Default factory for weapon child views, which instantiates a view for the item; override it
	/// to build the view differently.
	/// </summary>
	public virtual ViewBase CreateEquippableWeaponsView(EquippableWeaponViewModel item)
	{
		return InstantiateView(item);
	}

	/// <summary>
	/// Passed to BindToViewCollection as the weapons collection's add callback; empty by default.
	/// </summary>
	public virtual void EquippableWeaponsAdded(ViewBase item)
	{
	}

	public virtual void EquippableWeaponsRemoved(ViewBase item)
	{
	}

	/// <summary>
	/// Handler for the selected weapon slot, which arrives as a SlotViewModel.
	/// </summary>
	public virtual void SelectedWeaponSlotChanged(SlotViewModel value)
	{
	}

	/// <summary>
	/// Ships collection factory; works like CreateEquippableWeaponsView.
	/// </summary>
	public virtual ViewBase CreateEquippableShipsView(EquippableShipViewModel item)
	{
		return InstantiateView(item);
	}

	public virtual void EquippableShipsAdded(ViewBase item)
	{
	}

	public virtual void EquippableShipsRemoved(ViewBase item)
	{
	}

	/// <summary>
	/// Command hooks such as this one take no arguments, so an override must read any details it
	/// needs from ShipCustomization.
	/// </summary>
	public virtual void EquipShipExecuted()
	{
	}

	public virtual void LoadPlayerCustomizationExecuted()
	{
	}

	/// <summary>
	/// Consumables are typed as PurchasableConsumableViewModel, not as an equippable model type, in
	/// both this factory and the binding.
	/// </summary>
	public virtual ViewBase CreateEquippableConsumablesView(PurchasableConsumableViewModel item)
	{
		return InstantiateView(item);
	}

	public virtual void EquippableConsumablesAdded(ViewBase item)
	{
	}

	public virtual void EquippableConsumablesRemoved(ViewBase item)
	{
	}

	public virtual void PutConsumableInSlotExecuted()
	{
	}

	public virtual void EquipWeaponExecuted()
	{
	}

	public virtual void EquippedWeaponChanged(EquippableWeaponViewModel value)
	{
	}

	public virtual void SelectSlotExecuted()
	{
	}

	/// <summary>
	/// NextWeapon and NextShip are separate properties from the equipped ones, each with its own
	/// change handler.
	/// </summary>
	public virtual void NextWeaponChanged(EquippableWeaponViewModel value)
	{
	}

	public virtual void NextShipChanged(EquippableShipViewModel value)
	{
	}

	public virtual void UpgradeWeaponExecuted()
	{
	}

	public virtual void BuyNextShipExecuted()
	{
	}

	public virtual void UpgradeShipExecuted()
	{
	}

	public virtual void BuyNextWeaponExecuted()
	{
	}

	public override void Bind()
	{
		// Base bindings are set up before any of the seventeen conditional bindings below.
		base.Bind();
		if (_BindEquippedShip)
		{
			// The trailing true is passed identically to every BindProperty call in this class.
			ViewBindings.BindProperty<CustomizableShipViewModel>(this, ShipCustomization._EquippedShipProperty, EquippedShipChanged, true);
		}
		if (_BindEquippableWeapons)
		{
			// The factory lambda casts with 'as', so an item of another type reaches
			// CreateEquippableWeaponsView as null.
			ViewBindings.BindToViewCollection<EquippableWeaponViewModel>(this, ShipCustomization._EquippableWeaponsProperty,
				viewModel => CreateEquippableWeaponsView(viewModel as EquippableWeaponViewModel),
				EquippableWeaponsAdded, EquippableWeaponsRemoved, _EquippableWeaponsContainer, _EquippableWeaponsSceneFirst);
		}
		if (_BindSelectedWeaponSlot)
		{
			ViewBindings.BindProperty<SlotViewModel>(this, ShipCustomization._SelectedWeaponSlotProperty, SelectedWeaponSlotChanged, true);
		}
		if (_BindEquippableShips)
		{
			ViewBindings.BindToViewCollection<EquippableShipViewModel>(this, ShipCustomization._EquippableShipsProperty,
				viewModel => CreateEquippableShipsView(viewModel as EquippableShipViewModel),
				EquippableShipsAdded, EquippableShipsRemoved, _EquippableShipsContainer, _EquippableShipsSceneFirst);
		}
		if (_BindEquipShip)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.EquipShip, EquipShipExecuted);
		}
		if (_BindLoadPlayerCustomization)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.LoadPlayerCustomization, LoadPlayerCustomizationExecuted);
		}
		if (_BindEquippableConsumables)
		{
			// Uses the consumables container and SceneFirst flag, not the weapon or ship ones.
			ViewBindings.BindToViewCollection<PurchasableConsumableViewModel>(this, ShipCustomization._EquippableConsumablesProperty,
				viewModel => CreateEquippableConsumablesView(viewModel as PurchasableConsumableViewModel),
				EquippableConsumablesAdded, EquippableConsumablesRemoved, _EquippableConsumablesContainer, _EquippableConsumablesSceneFirst);
		}
		if (_BindPutConsumableInSlot)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.PutConsumableInSlot, PutConsumableInSlotExecuted);
		}
		if (_BindEquipWeapon)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.EquipWeapon, EquipWeaponExecuted);
		}
		if (_BindEquippedWeapon)
		{
			ViewBindings.BindProperty<EquippableWeaponViewModel>(this, ShipCustomization._EquippedWeaponProperty, EquippedWeaponChanged, true);
		}
		if (_BindSelectSlot)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.SelectSlot, SelectSlotExecuted);
		}
		if (_BindNextWeapon)
		{
			ViewBindings.BindProperty<EquippableWeaponViewModel>(this, ShipCustomization._NextWeaponProperty, NextWeaponChanged, true);
		}
		if (_BindNextShip)
		{
			ViewBindings.BindProperty<EquippableShipViewModel>(this, ShipCustomization._NextShipProperty, NextShipChanged, true);
		}
		if (_BindUpgradeWeapon)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.UpgradeWeapon, UpgradeWeaponExecuted);
		}
		if (_BindBuyNextShip)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.BuyNextShip, BuyNextShipExecuted);
		}
		if (_BindUpgradeShip)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.UpgradeShip, UpgradeShipExecuted);
		}
		if (_BindBuyNextWeapon)
		{
			ViewBindings.BindCommandExecuted(this, ShipCustomization.BuyNextWeapon, BuyNextWeaponExecuted);
		}
	}
}

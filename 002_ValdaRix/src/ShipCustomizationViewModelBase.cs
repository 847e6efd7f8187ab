/*
 * Holds one player's ship setup: the player number, the selected weapon slot, the equipped ship
 * and weapon, the next ship and weapon, and collections of equippable ships, weapons and
 * consumables. Bind creates every P field and each collection, attaching each collection's change
 * event to an empty virtual handler. Eleven commands select slots, equip, buy and upgrade items,
 * load or save customisations, and open the shop. Each command carries the view model as sender,
 * and most also carry an argument.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class ShipCustomizationViewModelBase : ViewModel {    
    public P<System.Int32> _PlayerNumberProperty;
    public P<SlotViewModel> _SelectedWeaponSlotProperty;
    /// <summary>
    /// EquippedShip uses the customizable ship type, while NextShip and EquippableShips use the
    /// equippable ship type. The base classes of both types in this document derive from
    /// PurchasableShipViewModel.
    /// </summary>
    public P<CustomizableShipViewModel> _EquippedShipProperty;
    public P<EquippableWeaponViewModel> _EquippedWeaponProperty;
    public P<EquippableWeaponViewModel> _NextWeaponProperty;
    public P<EquippableShipViewModel> _NextShipProperty;
    public ModelCollection<EquippableShipViewModel> _EquippableShipsProperty;
    public ModelCollection<EquippableWeaponViewModel> _EquippableWeaponsProperty;
    /// <summary>
    /// Typed as PurchasableConsumableViewModel, the same type ShopRoot lists for sale and the type
    /// PurchasablePowerUpViewModelBase derives from.
    /// </summary>
    public ModelCollection<PurchasableConsumableViewModel> _EquippableConsumablesProperty;
    
    // Commands
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, SlotViewModel> _SelectSlot;
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, EquippableWeaponViewModel> _EquipWeapon;
    /// <summary>
    /// The argument here is a string, while the equip commands take view models.
    /// </summary>
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, string> _PutConsumableInSlot;
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, int> _LoadPlayerCustomization;
    protected CommandWithSender<ShipCustomizationViewModel> _SavePlayerCustomizations;
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, ShipViewModel> _EquipShip;
    protected CommandWithSender<ShipCustomizationViewModel> _BuyNextWeapon;
    /// <summary>
    /// UpgradeWeapon and UpgradeShip take the purchasable weapon and ship types, not the equippable
    /// types used by the properties above.
    /// </summary>
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, PurchasableWeaponViewModel> _UpgradeWeapon;
    protected CommandWithSender<ShipCustomizationViewModel> _BuyNextShip;
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, PurchasableShipViewModel> _UpgradeShip;
    /// <summary>
    /// OpenShop carries a ShopStage, the same type ShopRoot stores in ShopStage and accepts through
    /// SetShopStage.
    /// </summary>
    protected CommandWithSenderAndArgument<ShipCustomizationViewModel, ShopStage> _OpenShop;
    public ShipCustomizationViewModelBase(ShipCustomizationControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public ShipCustomizationViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _PlayerNumberProperty = new P<System.Int32>(this,"PlayerNumber");
        _SelectedWeaponSlotProperty = new P<SlotViewModel>(this,"SelectedWeaponSlot");
        _EquippedShipProperty = new P<CustomizableShipViewModel>(this,"EquippedShip");
        _EquippedWeaponProperty = new P<EquippableWeaponViewModel>(this,"EquippedWeapon");
        _NextWeaponProperty = new P<EquippableWeaponViewModel>(this,"NextWeapon");
        _NextShipProperty = new P<EquippableShipViewModel>(this,"NextShip");
        // Each handler is attached right after its collection is created, before anything can be
        // added through the field.
        _EquippableShipsProperty = new ModelCollection<EquippableShipViewModel>(this,"EquippableShips");
        _EquippableShipsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EquippableShipsCollectionChanged);
        _EquippableWeaponsProperty = new ModelCollection<EquippableWeaponViewModel>(this,"EquippableWeapons");
        _EquippableWeaponsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EquippableWeaponsCollectionChanged);
        _EquippableConsumablesProperty = new ModelCollection<PurchasableConsumableViewModel>(this,"EquippableConsumables");
        _EquippableConsumablesProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EquippableConsumablesCollectionChanged);
    }
    /// <summary>
    /// All three handlers are empty here; a subclass overrides them to respond to changes in its
    /// collections.
    /// </summary>
    protected virtual void EquippableShipsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void EquippableWeaponsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void EquippableConsumablesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
}

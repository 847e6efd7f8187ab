/*
 * Provides the view models for a ship customization and shop screen: purchasable ships, turrets
 * and weapons, a shield power-up, and the customization screen that holds them. The ship and
 * weapon entries answer price, unlock and ownership questions from their attached model. When no
 * model is attached they look one up by ItemId, and they read ownership from the logged-in user's
 * data. The customization view model turns each controller method into a command whose sender is
 * itself. It also sets itself as the parent of every ship, weapon, slot and consumable assigned to
 * it or added to its collections. Each class writes and reads its child view models only when the
 * stream asks for deep serialization, using matching keys on both sides.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shop entry for one ship, identified by ItemId. Pricing, unlock and ordering values all come from
/// SafeShipModel, and ownership checks match ItemId against ShipName.
/// </summary>
public class PurchasableShipViewModel : PurchasableShipViewModelBase
{
    /// <summary>
    /// Back reference to the owning customization screen. It is a plain field: it is not registered
    /// in FillProperties and is not written or read by the serializer.
    /// </summary>
    private ShipCustomizationViewModel _ParentShipCustomization;
    public PurchasableShipViewModel(PurchasableShipControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public PurchasableShipViewModel()
    {
    }

    /// <summary>
    /// Falls back to a lookup by ItemId whenever no ShipViewModel is attached or the attached one
    /// has no ShipModel, so the getters below work before Ship is set. Every getter that uses it
    /// dereferences the result straight away.
    /// </summary>
    public ShipModel SafeShipModel
    {
        get
        {
            return Ship == null || Ship.ShipModel == null ? ThisObvador.Instance.GetShipByName(ItemId, true) : Ship.ShipModel;
        }
    }

    public override int GetBasePrice(ThisGameDataModel gameData)
    {
        return SafeShipModel.Price;
    }

    /// <summary>
    /// Owned if the base flag says so, or if any owned ship's ShipName equals ItemId. Assigning
    /// false is ignored, so this setter can mark a ship owned but never clears ownership.
    /// </summary>
    public override bool IsPurchased_UserData
    {
        get
        {
            return base.IsPurchased_UserData || ThisObvador.Instance.LoggedInUser.UserData.OwnedShips.Any(s => s.ShipName == ItemId);
        }
        set
        {
            // Recording is delegated to SetShipAsOwned on the global logged-in user; this view
            // model keeps no copy of the ownership.
            if (value) ThisObvador.Instance.LoggedInUser.SetShipAsOwned(ItemId);
        }
    }

    public override int UnlockedAtLevel
    {
        get
        {
            return SafeShipModel.UnlockedAfterLevel;
        }
    }

    public override int UnlockedAfterInvites
    {
        get
        {
            return SafeShipModel.UnlockedAfterInvites;
        }
    }

    public override bool IsRequiresFacebook
    {
        get
        {
            return SafeShipModel.IsRequiresFacebook;
        }
    }

    /// <summary>
    /// Equipped only when the user's single equipped ship name equals ItemId, so only entries
    /// sharing that one name report true.
    /// </summary>
    public override bool IsEquipped_UserData
    {
        get
        {
            return ThisObvador.Instance.LoggedInUser.UserData.EquippedItems.ShipName == ItemId;
        }
    }

    /// <summary>
    /// Always upgradable; no model field is consulted.
    /// </summary>
    public override bool IsUpgradable_GameData
    {
        get
        {
            return true;
        }
    }

    public override int Order
    {
        get
        {
            return SafeShipModel.Order;
        }
    }

    /// <summary>
    /// Returns the highest-ordered ship below this one that the user does not own, or null when
    /// there is none. Example: ships ordered 1 to 4, this ship is 4 and the user owns 3, so 3 is
    /// skipped and ship 2 is returned. Ownership here comes from gameData's logged-in user, not the
    /// global instance used by IsPurchased_UserData.
    /// </summary>
    public override BaseItemModel GetItemBefore(ThisGameDataModel gameData)
    {
        ShipModel ship = SafeShipModel;
        return gameData.Ships
            .OrderByDescending(s => s.Order)
            .FirstOrDefault(s => s.Order < ship.Order && gameData.LoggedInUser.UserData.OwnedShips.All(o => o.ShipName != s.ShipName));
    }

    /// <summary>
    /// Reads the base ItemBefore property rather than calling GetItemBefore. A null value, or one
    /// that is not a ShipModel, yields false.
    /// </summary>
    public override bool IsItemBeforePurchased(ThisGameDataModel gameData)
    {
        ShipModel shipBefore = ItemBefore as ShipModel;
        return shipBefore != null && gameData.LoggedInUser.UserData.OwnedShips.Any(s => s.ShipName == shipBefore.ShipName);
    }

    /// <summary>
    /// The comparison is inclusive: a ship with UnlockedAfterLevel 5 stays locked at level 5 and
    /// opens at level 6.
    /// </summary>
    public override bool IsLockedByLevel(ThisGameDataModel gameData)
    {
        return SafeShipModel.UnlockedAfterLevel >= gameData.LoggedInUser.UserData.CurrentLevel;
    }

    /// <summary>
    /// Plain subtraction with no floor. Example: 3 required and 5 accepted gives -2, so the result
    /// is zero or negative once the requirement is met.
    /// </summary>
    public override int GetRemainingInvitesLock(ThisGameDataModel gameData)
    {
        return SafeShipModel.UnlockedAfterInvites - gameData.LoggedInUser.facebookInvitesAccepted;
    }


    public virtual P<ShipViewModel> ShipProperty { get { return _ShipProperty; } }
    /// <summary>
    /// Setting a non-null ship also points its ParentPurchasableShip back here. Setting null clears
    /// the slot but leaves the previous ship's back reference untouched.
    /// </summary>
    public virtual ShipViewModel Ship { get { return _ShipProperty.Value; } set {_ShipProperty.Value = value; if (value != null) value.ParentPurchasableShip = this;} }
    public virtual ShipCustomizationViewModel ParentShipCustomization { get { return _ParentShipCustomization; } set { _ParentShipCustomization = value; } }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }
    
    /// <summary>
    /// Ship is written only under deep serialization, and Read checks the same flag and the same
    /// "Ship" key, so both sides stay aligned.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"Ship", Ship);
    }
    
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        if (stream.DeepSerialize)
            Ship = stream.DeserializeObject<ShipViewModel>(@"Ship");
    }

    public override void Unbind()
    {
        base.Unbind();
    }
    
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // Registers only Ship for binding; the ParentShipCustomization back reference is not
        // listed.
        list.Add(new ViewModelPropertyInfo(_ShipProperty, true, false, false, false));
    }
    
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}

/// <summary>
/// Turret entry: every turret costs the same BaseTurretPrice from game data. The amount held is the
/// user's Turrets count rather than an ownership flag.
/// </summary>
public class PurchasableTurretViewModel : PurchasableTurretViewModelBase
{
    public PurchasableTurretViewModel(PurchasableTurretControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public PurchasableTurretViewModel()
    {
    }

    public override int GetBasePrice(ThisGameDataModel gameData)
    {
        return gameData.BaseTurretPrice;
    }

    public override int GetUserAmount(ThisGameDataModel gameData)
    {
        return gameData.LoggedInUser.UserData.Turrets;
    }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }
    
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
    }
    
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
    }

    public override void Unbind()
    {
        base.Unbind();
    }
    
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
    }
    
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}

/// <summary>
/// Weapon counterpart of the ship entry. Ownership is a list of weapon names rather than ship
/// records, and the weapon never reports itself equipped.
/// </summary>
public class PurchasableWeaponViewModel : PurchasableWeaponViewModelBase
{
    private ShipCustomizationViewModel _ParentShipCustomization;
    public PurchasableWeaponViewModel(PurchasableWeaponControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public PurchasableWeaponViewModel()
    {
    }

    /// <summary>
    /// Same fallback as the ship version: looks the weapon up by ItemId when no WeaponViewModel, or
    /// no WeaponModel on it, is attached.
    /// </summary>
    public WeaponModel SafeWeaponModel
    {
        get
        {
            return Weapon == null || Weapon.WeaponModel == null ? ThisObvador.Instance.GetWeaponByName(ItemId, true) : Weapon.WeaponModel;
        }
    }

    public override int GetBasePrice(ThisGameDataModel gameData)
    {
        return SafeWeaponModel.Price;
    }

    /// <summary>
    /// Owned if the base flag is set or OwnedWeaponNames contains ItemId. Assigning true adds
    /// ItemId straight to the user's name list instead of calling a method on the user object, as
    /// the ship setter does; false is ignored.
    /// </summary>
    public override bool IsPurchased_UserData
    {
        get
        {
            return base.IsPurchased_UserData || ThisObvador.Instance.LoggedInUser.UserData.OwnedWeaponNames.Any(w => w == ItemId);
        }
        set
        {
            if (value) ThisObvador.Instance.LoggedInUser.UserData.OwnedWeaponNames.Add(ItemId);
        }
    }

    public override int UnlockedAtLevel
    {
        get
        {
            return SafeWeaponModel.UnlockedAfterLevel;
        }
    }

    public override int UnlockedAfterInvites
    {
        get
        {
            return SafeWeaponModel.UnlockedAfterInvites;
        }
    }

    public override bool IsRequiresFacebook
    {
        get
        {
            return SafeWeaponModel.IsRequiresFacebook;
        }
    }

    /// <summary>
    /// Always false, whatever the user has equipped.
    /// </summary>
    public override bool IsEquipped_UserData
    {
        get
        {
            return false;
        }
    }

    public override bool IsUpgradable_GameData
    {
        get
        {
            return true;
        }
    }

    public override int Order
    {
        get
        {
            return SafeWeaponModel.Order;
        }
    }

    /// <summary>
    /// Returns the highest-ordered unowned weapon with a lower Order than this one, or null.
    /// Example: orders 10, 20 and 30, this weapon is 30 and the user owns 20, so the weapon at 10
    /// is returned.
    /// </summary>
    public override BaseItemModel GetItemBefore(ThisGameDataModel gameData)
    {
        WeaponModel weapon = SafeWeaponModel;
        return gameData.Weapons
            .OrderByDescending(w => w.Order)
            .FirstOrDefault(w => w.Order < weapon.Order && !gameData.LoggedInUser.UserData.OwnedWeaponNames.Contains(w.WeaponName));
    }

    public override bool IsItemBeforePurchased(ThisGameDataModel gameData)
    {
        WeaponModel weaponBefore = ItemBefore as WeaponModel;
        return weaponBefore != null && gameData.LoggedInUser.UserData.OwnedWeaponNames.Contains(weaponBefore.WeaponName);
    }

    /// <summary>
    /// Inclusive like the ship version: locked while UnlockedAfterLevel is at or above the current
    /// level.
    /// </summary>
    public override bool IsLockedByLevel(ThisGameDataModel gameData)
    {
        return SafeWeaponModel.UnlockedAfterLevel >= gameData.LoggedInUser.UserData.CurrentLevel;
    }

    public override int GetRemainingInvitesLock(ThisGameDataModel gameData)
    {
        // As with ships, this goes negative once accepted invites exceed the requirement.
        return SafeWeaponModel.UnlockedAfterInvites - gameData.LoggedInUser.facebookInvitesAccepted;
    }


    public virtual P<WeaponViewModel> WeaponProperty { get { return _WeaponProperty; } }
    /// <summary>
    /// A non-null weapon gets ParentPurchasableWeapon set to this entry; null leaves the old
    /// weapon's back reference as it was.
    /// </summary>
    public virtual WeaponViewModel Weapon { get { return _WeaponProperty.Value; } set {_WeaponProperty.Value = value; if (value != null) value.ParentPurchasableWeapon = this;} }
    public virtual ShipCustomizationViewModel ParentShipCustomization { get { return _ParentShipCustomization; } set { _ParentShipCustomization = value; } }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }
    
    /// <summary>
    /// Weapon is written only under deep serialization, matched by the same check and "Weapon" key
    /// in Read.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"Weapon", Weapon);
    }
    
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        if (stream.DeepSerialize)
            Weapon = stream.DeserializeObject<WeaponViewModel>(@"Weapon");
    }

    public override void Unbind()
    {
        base.Unbind();
    }
    
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_WeaponProperty, true, false, false, false));
    }
    
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}

/// <summary>
/// Power-up with a fixed display name and description; everything else defers to the base class.
/// </summary>
public class ShieldPowerUpViewModel : ShieldPowerUpViewModelBase
{
    public ShieldPowerUpViewModel(ShieldPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ShieldPowerUpViewModel()
    {
    }

    public override string DisplayName
    {
        get
        {
            return "Shield";
        }
    }

    public override string Description
    {
        get
        {
            return "Protects you against a fixed amount of damange";
        }
    }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }
    
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
    }
    
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
    }

    public override void Unbind()
    {
        base.Unbind();
    }
    
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
    }
    
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}

/// <summary>
/// State of the customization screen: the equipped and next-to-buy ship and weapon, the selected
/// slot, and the lists of equippable items, plus the commands the view invokes on the controller.
/// </summary>
public class ShipCustomizationViewModel : ShipCustomizationViewModelBase
{
    /// <summary>
    /// Public field outside the property system. It is not bound, not serialized and not assigned
    /// anywhere in this class.
    /// </summary>
    public ThisObvadorUser Player;

    public ShipCustomizationViewModel(ShipCustomizationControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ShipCustomizationViewModel()
    {
    }

    public virtual P<int> PlayerNumberProperty { get { return _PlayerNumberProperty; } }
    public virtual int PlayerNumber { get { return _PlayerNumberProperty.Value; } set {_PlayerNumberProperty.Value = value;} }
    public virtual P<SlotViewModel> SelectedWeaponSlotProperty { get { return _SelectedWeaponSlotProperty; } }
    /// <summary>
    /// Each child setter here makes this view model the child's ParentShipCustomization when the
    /// value is non-null. Assigning null clears the property without touching the old child.
    /// </summary>
    public virtual SlotViewModel SelectedWeaponSlot { get { return _SelectedWeaponSlotProperty.Value; } set {_SelectedWeaponSlotProperty.Value = value; if (value != null) value.ParentShipCustomization = this;} }
    public virtual P<CustomizableShipViewModel> EquippedShipProperty { get { return _EquippedShipProperty; } }
    public virtual CustomizableShipViewModel EquippedShip { get { return _EquippedShipProperty.Value; } set {_EquippedShipProperty.Value = value; if (value != null) value.ParentShipCustomization = this;} }
    public virtual P<EquippableWeaponViewModel> EquippedWeaponProperty { get { return _EquippedWeaponProperty; } }
    public virtual EquippableWeaponViewModel EquippedWeapon { get { return _EquippedWeaponProperty.Value; } set {_EquippedWeaponProperty.Value = value; if (value != null) value.ParentShipCustomization = this;} }
    public virtual P<EquippableWeaponViewModel> NextWeaponProperty { get { return _NextWeaponProperty; } }
    public virtual EquippableWeaponViewModel NextWeapon { get { return _NextWeaponProperty.Value; } set {_NextWeaponProperty.Value = value; if (value != null) value.ParentShipCustomization = this;} }
    public virtual P<EquippableShipViewModel> NextShipProperty { get { return _NextShipProperty; } }
    public virtual EquippableShipViewModel NextShip { get { return _NextShipProperty.Value; } set {_NextShipProperty.Value = value; if (value != null) value.ParentShipCustomization = this;} }
    /// <summary>
    /// Items added to these collections get their parent set by the CollectionChanged overrides at
    /// the end of the class.
    /// </summary>
    public virtual ModelCollection<EquippableShipViewModel> EquippableShips { get { return _EquippableShipsProperty; } }
    public virtual ModelCollection<EquippableWeaponViewModel> EquippableWeapons { get { return _EquippableWeaponsProperty; } }
    public virtual ModelCollection<PurchasableConsumableViewModel> EquippableConsumables { get { return _EquippableConsumablesProperty; } }
    /// <summary>
    /// Command properties are plain get/set wrappers; WireCommands replaces all eleven whenever it
    /// runs.
    /// </summary>
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, SlotViewModel> SelectSlot
    {
        get
        {
            return _SelectSlot;
        }
        set
        {
            _SelectSlot = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, EquippableWeaponViewModel> EquipWeapon
    {
        get
        {
            return _EquipWeapon;
        }
        set
        {
            _EquipWeapon = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, string> PutConsumableInSlot
    {
        get
        {
            return _PutConsumableInSlot;
        }
        set
        {
            _PutConsumableInSlot = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, int> LoadPlayerCustomization
    {
        get
        {
            return _LoadPlayerCustomization;
        }
        set
        {
            _LoadPlayerCustomization = value;
        }
    }
    public virtual CommandWithSender<ShipCustomizationViewModel> SavePlayerCustomizations
    {
        get
        {
            return _SavePlayerCustomizations;
        }
        set
        {
            _SavePlayerCustomizations = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, ShipViewModel> EquipShip
    {
        get
        {
            return _EquipShip;
        }
        set
        {
            _EquipShip = value;
        }
    }
    public virtual CommandWithSender<ShipCustomizationViewModel> BuyNextWeapon
    {
        get
        {
            return _BuyNextWeapon;
        }
        set
        {
            _BuyNextWeapon = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, PurchasableWeaponViewModel> UpgradeWeapon
    {
        get
        {
            return _UpgradeWeapon;
        }
        set
        {
            _UpgradeWeapon = value;
        }
    }
    public virtual CommandWithSender<ShipCustomizationViewModel> BuyNextShip
    {
        get
        {
            return _BuyNextShip;
        }
        set
        {
            _BuyNextShip = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, PurchasableShipViewModel> UpgradeShip
    {
        get
        {
            return _UpgradeShip;
        }
        set
        {
            _UpgradeShip = value;
        }
    }
    public virtual CommandWithSenderAndArgument<ShipCustomizationViewModel, ShopStage> OpenShop
    {
        get
        {
            return _OpenShop;
        }
        set
        {
            _OpenShop = value;
        }
    }

    /// <summary>
    /// The controller must be a ShipCustomizationControllerBase: the as-cast yields null for any
    /// other type, and the first use of typedController then throws. Each command pairs this view
    /// model as sender with the matching controller method, so handlers receive both the screen and
    /// the argument.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        ShipCustomizationControllerBase typedController = controller as ShipCustomizationControllerBase;
        SelectSlot = new CommandWithSenderAndArgument<ShipCustomizationViewModel, SlotViewModel>(this, typedController.SelectSlot);
        EquipWeapon = new CommandWithSenderAndArgument<ShipCustomizationViewModel, EquippableWeaponViewModel>(this, typedController.EquipWeapon);
        PutConsumableInSlot = new CommandWithSenderAndArgument<ShipCustomizationViewModel, string>(this, typedController.PutConsumableInSlot);
        LoadPlayerCustomization = new CommandWithSenderAndArgument<ShipCustomizationViewModel, int>(this, typedController.LoadPlayerCustomization);
        SavePlayerCustomizations = new CommandWithSender<ShipCustomizationViewModel>(this, typedController.SavePlayerCustomizations);
        EquipShip = new CommandWithSenderAndArgument<ShipCustomizationViewModel, ShipViewModel>(this, typedController.EquipShip);
        BuyNextWeapon = new CommandWithSender<ShipCustomizationViewModel>(this, typedController.BuyNextWeapon);
        UpgradeWeapon = new CommandWithSenderAndArgument<ShipCustomizationViewModel, PurchasableWeaponViewModel>(this, typedController.UpgradeWeapon);
        BuyNextShip = new CommandWithSender<ShipCustomizationViewModel>(this, typedController.BuyNextShip);
        UpgradeShip = new CommandWithSenderAndArgument<ShipCustomizationViewModel, PurchasableShipViewModel>(this, typedController.UpgradeShip);
        OpenShop = new CommandWithSenderAndArgument<ShipCustomizationViewModel, ShopStage>(this, typedController.OpenShop);
    }
    
    /// <summary>
    /// PlayerNumber is always written, while every child and list is written only under deep
    /// serialization. Read mirrors these keys and conditions.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt(@"PlayerNumber", PlayerNumber);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"SelectedWeaponSlot", SelectedWeaponSlot);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"EquippedShip", EquippedShip);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"EquippedWeapon", EquippedWeapon);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"NextWeapon", NextWeapon);
        if (stream.DeepSerialize)
            stream.SerializeObject(@"NextShip", NextShip);
        if (stream.DeepSerialize)
            stream.SerializeArray<EquippableShipViewModel>(@"EquippableShips", EquippableShips);
        if (stream.DeepSerialize)
            stream.SerializeArray<EquippableWeaponViewModel>(@"EquippableWeapons", EquippableWeapons);
        if (stream.DeepSerialize)
            stream.SerializeArray<PurchasableConsumableViewModel>(@"EquippableConsumables", EquippableConsumables);
    }
    
    /// <summary>
    /// Each list is cleared before refilling, so a repeated Read replaces items rather than
    /// appending them. Assigning children through the setters also restores their
    /// ParentShipCustomization back references.
    /// </summary>
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        PlayerNumber = stream.DeserializeInt(@"PlayerNumber");
        if (stream.DeepSerialize)
            SelectedWeaponSlot = stream.DeserializeObject<SlotViewModel>(@"SelectedWeaponSlot");
        if (stream.DeepSerialize)
            EquippedShip = stream.DeserializeObject<CustomizableShipViewModel>(@"EquippedShip");
        if (stream.DeepSerialize)
            EquippedWeapon = stream.DeserializeObject<EquippableWeaponViewModel>(@"EquippedWeapon");
        if (stream.DeepSerialize)
            NextWeapon = stream.DeserializeObject<EquippableWeaponViewModel>(@"NextWeapon");
        if (stream.DeepSerialize)
            NextShip = stream.DeserializeObject<EquippableShipViewModel>(@"NextShip");
        if (stream.DeepSerialize)
        {
            EquippableShips.Clear();
            EquippableShips.AddRange(stream.DeserializeObjectArray<EquippableShipViewModel>(@"EquippableShips"));
        }
        if (stream.DeepSerialize)
        {
            EquippableWeapons.Clear();
            EquippableWeapons.AddRange(stream.DeserializeObjectArray<EquippableWeaponViewModel>(@"EquippableWeapons"));
        }
        if (stream.DeepSerialize)
        {
            EquippableConsumables.Clear();
            EquippableConsumables.AddRange(stream.DeserializeObjectArray<PurchasableConsumableViewModel>(@"EquippableConsumables"));
        }
    }

    /// <summary>
    /// Detaches this view model's handlers from the three collections after the base unbind, so
    /// later changes no longer reparent items.
    /// </summary>
    public override void Unbind()
    {
        base.Unbind();
        _EquippableShipsProperty.CollectionChanged -= EquippableShipsCollectionChanged;
        _EquippableWeaponsProperty.CollectionChanged -= EquippableWeaponsCollectionChanged;
        _EquippableConsumablesProperty.CollectionChanged -= EquippableConsumablesCollectionChanged;
    }
    
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // PlayerNumber is registered with the first flag false, unlike the view-model children.
        // The three collections are the only entries with the second flag true.
        list.Add(new ViewModelPropertyInfo(_PlayerNumberProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedWeaponSlotProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_EquippedShipProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_EquippedWeaponProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NextWeaponProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NextShipProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_EquippableShipsProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_EquippableWeaponsProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_EquippableConsumablesProperty, true, true, false, false));
    }
    
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // Each entry pairs the command's name with the argument type from its generic signature.
        list.Add(new ViewModelCommandInfo(@"SelectSlot", SelectSlot) { ParameterType = typeof(SlotViewModel) });
        list.Add(new ViewModelCommandInfo(@"EquipWeapon", EquipWeapon) { ParameterType = typeof(EquippableWeaponViewModel) });
        list.Add(new ViewModelCommandInfo(@"PutConsumableInSlot", PutConsumableInSlot) { ParameterType = typeof(string) });
        list.Add(new ViewModelCommandInfo(@"LoadPlayerCustomization", LoadPlayerCustomization) { ParameterType = typeof(int) });
        // Commands that take no argument are described with ParameterType void.
        list.Add(new ViewModelCommandInfo(@"SavePlayerCustomizations", SavePlayerCustomizations) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo(@"EquipShip", EquipShip) { ParameterType = typeof(ShipViewModel) });
        list.Add(new ViewModelCommandInfo(@"BuyNextWeapon", BuyNextWeapon) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo(@"UpgradeWeapon", UpgradeWeapon) { ParameterType = typeof(PurchasableWeaponViewModel) });
        list.Add(new ViewModelCommandInfo(@"BuyNextShip", BuyNextShip) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo(@"UpgradeShip", UpgradeShip) { ParameterType = typeof(PurchasableShipViewModel) });
        list.Add(new ViewModelCommandInfo(@"OpenShop", OpenShop) { ParameterType = typeof(ShopStage) });
    }

    /// <summary>
    /// NewItems is null for removals and resets, so only additions are handled, and OfType skips
    /// nulls and items of other types. Removed items keep their old parent reference.
    /// </summary>
    protected override void EquippableShipsCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
        if (args.NewItems == null) return;
        foreach (EquippableShipViewModel item in args.NewItems.OfType<EquippableShipViewModel>())
        {
            item.ParentShipCustomization = this;
        }
    }

    /// <summary>
    /// Same parenting rule for weapons added to EquippableWeapons.
    /// </summary>
    protected override void EquippableWeaponsCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
        if (args.NewItems == null) return;
        foreach (EquippableWeaponViewModel item in args.NewItems.OfType<EquippableWeaponViewModel>())
        {
            item.ParentShipCustomization = this;
        }
    }

    /// <summary>
    /// Same rule for consumables added to EquippableConsumables.
    /// </summary>
    protected override void EquippableConsumablesCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
        if (args.NewItems == null) return;
        foreach (PurchasableConsumableViewModel item in args.NewItems.OfType<PurchasableConsumableViewModel>())
        {
            item.ParentShipCustomization = this;
        }
    }
}

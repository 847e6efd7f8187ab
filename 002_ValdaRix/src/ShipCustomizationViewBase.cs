using System;
using UnityEngine;
/// <summary>
/// Screen-level view holding one player's equipped and next-to-buy ship and weapon.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class ShipCustomizationViewBase : ViewBase
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _PlayerNumber = default(int);

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _SelectedWeaponSlot;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _EquippedShip;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _EquippedWeapon;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _NextWeapon;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _NextShip;

    /// <summary>
    /// Every instance reports this same fixed identifier.
    /// </summary>
    public override string DefaultIdentifier
    {
        get { return "ShipCustomization"; }
    }

    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(ShipCustomizationViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to ShipCustomizationViewModel
    /// </summary>
    public ShipCustomizationViewModel ShipCustomization
    {
        get { return (ShipCustomizationViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<ShipCustomizationController>());
    }
    
    /// <summary>
    /// Does not call base initialization. Each reference below becomes null if its view is missing,
    /// has no model yet, or holds a model of another type.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (ShipCustomizationViewModel) viewModel;
        
        // Copied as given, so an out-of-range number is not rejected here.
        model.PlayerNumber = _PlayerNumber;
        model.SelectedWeaponSlot = _SelectedWeaponSlot != null ? _SelectedWeaponSlot.ViewModelObject as SlotViewModel : null;
        model.EquippedShip = _EquippedShip != null ? _EquippedShip.ViewModelObject as CustomizableShipViewModel : null;
        model.EquippedWeapon = _EquippedWeapon != null ? _EquippedWeapon.ViewModelObject as EquippableWeaponViewModel : null;
        // NextWeapon and EquippedWeapon share a type, so nothing here stops both pointing at the
        // same model.
        model.NextWeapon = _NextWeapon != null ? _NextWeapon.ViewModelObject as EquippableWeaponViewModel : null;
        model.NextShip = _NextShip != null ? _NextShip.ViewModelObject as EquippableShipViewModel : null;
    }
    
    /// <summary>
    /// Executes the viewmodels SelectSlot command
    /// </summary>
    public virtual void ExecuteSelectSlot(SlotViewModel slot)
    {
        // A null slot is passed on unchanged. The command handler decides what it means.
        ExecuteCommand(ShipCustomization.SelectSlot, slot);
    }
    
    /// <summary>
    /// Executes the viewmodels EquipWeapon command
    /// </summary>
    public virtual void ExecuteEquipWeapon(EquippableWeaponViewModel equippableWeapon)
    {
        ExecuteCommand(ShipCustomization.EquipWeapon, equippableWeapon);
    }
    
    /// <summary>
    /// Executes the viewmodels PutConsumableInSlot command
    /// </summary>
    public virtual void ExecutePutConsumableInSlot(string arg)
    {
        // The consumable is named by a string, not a model reference.
        ExecuteCommand(ShipCustomization.PutConsumableInSlot, arg);
    }
    
    /// <summary>
    /// Executes the viewmodels LoadPlayerCustomization command
    /// </summary>
    public virtual void ExecuteLoadPlayerCustomization(System.Int32 arg)
    {
        // Takes the player number as an argument, so it need not match PlayerNumber above.
        ExecuteCommand(ShipCustomization.LoadPlayerCustomization, arg);
    }
    
    /// <summary>
    /// Executes the viewmodels SavePlayerCustomizations command
    /// </summary>
    public virtual void ExecuteSavePlayerCustomizations()
    {
        // Saves on request only. No other method here calls it.
        ExecuteCommand(ShipCustomization.SavePlayerCustomizations);
    }
    
    /// <summary>
    /// Executes the viewmodels EquipShip command
    /// </summary>
    public virtual void ExecuteEquipShip(ShipViewModel ship)
    {
        ExecuteCommand(ShipCustomization.EquipShip, ship);
    }
    
    /// <summary>
    /// Executes the viewmodels BuyNextWeapon command
    /// </summary>
    public virtual void ExecuteBuyNextWeapon()
    {
        // Takes no argument. The handler acts on the current NextWeapon.
        ExecuteCommand(ShipCustomization.BuyNextWeapon);
    }
    
    /// <summary>
    /// Executes the viewmodels UpgradeWeapon command
    /// </summary>
    public virtual void ExecuteUpgradeWeapon(PurchasableWeaponViewModel purchasableWeapon)
    {
        ExecuteCommand(ShipCustomization.UpgradeWeapon, purchasableWeapon);
    }
    
    /// <summary>
    /// Executes the viewmodels BuyNextShip command
    /// </summary>
    public virtual void ExecuteBuyNextShip()
    {
        // Takes no argument. The handler acts on the current NextShip.
        ExecuteCommand(ShipCustomization.BuyNextShip);
    }
    
    /// <summary>
    /// Executes the viewmodels UpgradeShip command
    /// </summary>
    public virtual void ExecuteUpgradeShip(PurchasableShipViewModel purchasableShip)
    {
        ExecuteCommand(ShipCustomization.UpgradeShip, purchasableShip);
    }
    
    /// <summary>
    /// Executes the viewmodels OpenShop command
    /// </summary>
    public virtual void ExecuteOpenShop(ShopStage arg)
    {
        // ShopStage selects which part of the shop opens.
        ExecuteCommand(ShipCustomization.OpenShop, arg);
    }
}

/*
 * Declares the ship customization controller's base. Beyond the seven named root view models, it
 * injects eight controllers for slots, ships, weapons and purchasables. It builds
 * ShipCustomizationViewModel and forwards Initialize to the abstract InitializeShipCustomization.
 * Its eleven actions, all empty here, cover selecting slots, equipping weapons and ships, putting
 * a consumable named by a string into a slot, loading and saving customizations, buying and
 * upgrading ships and weapons, and opening the shop at a ShopStage.
 */
using UnityEngine;

public abstract class ShipCustomizationControllerBase : Controller
{
#region Injections

    [Inject( "GameRoot" )]
    public GameRootViewModel GameRoot { get; set; }

    [Inject( "MainMenuRoot" )]
    public MainMenuRootViewModel MainMenuRoot { get; set; }

    [Inject( "FacebookRoot" )]
    public FacebookRootViewModel FacebookRoot { get; set; }

    [Inject( "SocialPlatformRoot" )]
    public SocialPlatformRootViewModel SocialPlatformRoot { get; set; }

    [Inject( "ShopRoot" )]
    public ShopRootViewModel ShopRoot { get; set; }

    [Inject( "LevelsRoot" )]
    public LevelsRootViewModel LevelsRoot { get; set; }

    /// <summary>
    /// Injects the view model named ShipCustomization, which has the same type this controller
    /// creates.
    /// </summary>
    [Inject( "ShipCustomization" )]
    public ShipCustomizationViewModel ShipCustomization { get; set; }

    [Inject]
    public SlotController SlotController { get; set; }

    [Inject]
    public CustomizableShipController CustomizableShipController { get; set; }

    [Inject]
    public EquippableWeaponController EquippableWeaponController { get; set; }

    [Inject]
    public EquippableShipController EquippableShipController { get; set; }

    [Inject]
    public PurchasableConsumableController PurchasableConsumableController { get; set; }

    [Inject]
    public ShipController ShipController { get; set; }

    [Inject]
    public PurchasableWeaponController PurchasableWeaponController { get; set; }

    [Inject]
    public PurchasableShipController PurchasableShipController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new ShipCustomizationViewModel( this, true );
    }

    public virtual ShipCustomizationViewModel CreateShipCustomization()
    {
        return ( ShipCustomizationViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        // No base.Initialize call is made, and the cast throws for any other view model type.
        InitializeShipCustomization  ( ( ShipCustomizationViewModel )viewModel );
    }

    public abstract void InitializeShipCustomization    ( ShipCustomizationViewModel shipCustomization );

#region Controller Actions

    public virtual void SelectSlot( ShipCustomizationViewModel shipCustomization, SlotViewModel arg )
    {
    }

    public virtual void EquipWeapon( ShipCustomizationViewModel shipCustomization, EquippableWeaponViewModel arg )
    {
    }

    /// <summary>
    /// The consumable is identified only by a string, and this base does not check it for null or
    /// empty.
    /// </summary>
    public virtual void PutConsumableInSlot( ShipCustomizationViewModel shipCustomization, string arg )
    {
    }

    /// <summary>
    /// Loading takes an int selector while saving takes none, and both are empty here.
    /// </summary>
    public virtual void LoadPlayerCustomization( ShipCustomizationViewModel shipCustomization, int arg )
    {
    }

    public virtual void SavePlayerCustomizations( ShipCustomizationViewModel shipCustomization )
    {
    }

    public virtual void EquipShip( ShipCustomizationViewModel shipCustomization, ShipViewModel arg )
    {
    }

    /// <summary>
    /// The BuyNext actions take no item argument, unlike the Upgrade actions, which receive the
    /// specific purchasable view model.
    /// </summary>
    public virtual void BuyNextWeapon( ShipCustomizationViewModel shipCustomization )
    {
    }

    public virtual void UpgradeWeapon( ShipCustomizationViewModel shipCustomization, PurchasableWeaponViewModel arg )
    {
    }

    public virtual void BuyNextShip( ShipCustomizationViewModel shipCustomization )
    {
    }

    public virtual void UpgradeShip( ShipCustomizationViewModel shipCustomization, PurchasableShipViewModel arg )
    {
    }

    public virtual void OpenShop( ShipCustomizationViewModel shipCustomization, ShopStage arg )
    {
    }

#endregion
}

/*
 * Declares the shop controller's base. It injects the seven named root view models plus the item,
 * ship, weapon and consumable purchasable controllers. It creates ShopRootViewModel and
 * initializes it through the abstract InitializeShopRoot. InitStore, CloseStore and SetShopStage
 * are empty actions for subclasses to fill.
 */
using UnityEngine;

public abstract class ShopRootControllerBase : Controller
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

    [Inject( "ShipCustomization" )]
    public ShipCustomizationViewModel ShipCustomization { get; set; }

    /// <summary>
    /// These four purchasable controllers are injected without name keys, unlike the roots above.
    /// </summary>
    [Inject]
    public PurchasableItemController PurchasableItemController { get; set; }

    [Inject]
    public PurchasableShipController PurchasableShipController { get; set; }

    [Inject]
    public PurchasableWeaponController PurchasableWeaponController { get; set; }

    [Inject]
    public PurchasableConsumableController PurchasableConsumableController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new ShopRootViewModel( this, true );
    }

    public virtual ShopRootViewModel CreateShopRoot()
    {
        return ( ShopRootViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        // Base Initialize is skipped, and an argument that is not a ShopRootViewModel throws at
        // the cast.
        InitializeShopRoot  ( ( ShopRootViewModel )viewModel );
    }

    public abstract void InitializeShopRoot    ( ShopRootViewModel shopRoot );

#region Controller Actions

    public virtual void InitStore( ShopRootViewModel shopRoot )
    {
    }

    public virtual void CloseStore( ShopRootViewModel shopRoot )
    {
    }

    /// <summary>
    /// ShopStage is the same type that OpenShop takes in the ship customization controller.
    /// </summary>
    public virtual void SetShopStage( ShopRootViewModel shopRoot, ShopStage arg )
    {
    }

#endregion
}

/// <summary>
/// Defines the shared base for purchasable shop items. It injects the seven named root view models
/// plus ShopRootController, and CreateEmpty and CreatePurchasableItem both yield
/// PurchasableItemViewModel. Initialize narrows its argument before calling the abstract
/// InitializePurchasableItem. Select, Buy and Upgrade are empty hooks for subclasses to fill.
/// </summary>
public abstract class PurchasableItemControllerBase : Controller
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

    [Inject]
    public ShopRootController ShopRootController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new PurchasableItemViewModel( this, true );
    }

    public virtual PurchasableItemViewModel CreatePurchasableItem()
    {
        return ( PurchasableItemViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        // Calls no base Initialize, and a wrong view model type throws at the cast.
        InitializePurchasableItem  ( ( PurchasableItemViewModel )viewModel );
    }

    public abstract void InitializePurchasableItem    ( PurchasableItemViewModel purchasableItem );

#region Controller Actions

    /// <summary>
    /// All three actions are empty here, so Select, Buy and Upgrade do nothing unless overridden.
    /// </summary>
    public virtual void Select( PurchasableItemViewModel purchasableItem )
    {
    }

    public virtual void Buy( PurchasableItemViewModel purchasableItem )
    {
    }

    public virtual void Upgrade( PurchasableItemViewModel purchasableItem )
    {
    }

#endregion
}

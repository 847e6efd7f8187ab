/*
 * Declares the ads controller's shared surface. It injects seven root view models by name and has
 * a factory and an initializer that narrow ViewModel to AdsRootViewModel. Its five ad actions stay
 * empty until a subclass overrides them. Concrete subclasses must implement InitializeAdsRoot,
 * which Initialize calls.
 */
using UnityEngine;

public abstract class AdsRootControllerBase : Controller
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

#endregion

    public override ViewModel CreateEmpty()
    {
        return new AdsRootViewModel( this, true );
    }

    public virtual AdsRootViewModel CreateAdsRoot()
    {
        // Narrows the result of the base Create, so anything other than an AdsRootViewModel throws
        // InvalidCastException.
        return ( AdsRootViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        // Base Initialize is not called, and the cast throws if another view model type is passed.
        InitializeAdsRoot  ( ( AdsRootViewModel )viewModel );
    }

    public abstract void InitializeAdsRoot    ( AdsRootViewModel adsRoot );

#region Controller Actions

    /// <summary>
    /// Each action body is empty, so calling one that has no override does nothing.
    /// </summary>
    public virtual void LoadAd( AdsRootViewModel adsRoot )
    {
    }

    public virtual void ShowAd( AdsRootViewModel adsRoot )
    {
    }

    public virtual void SkipAd( AdsRootViewModel adsRoot )
    {
    }

    public virtual void CompleteAdWatch( AdsRootViewModel adsRoot )
    {
    }

    public virtual void GetReadyToShowAd( AdsRootViewModel adsRoot )
    {
    }

#endregion
}

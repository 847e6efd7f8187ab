/*
 * Declares the main menu controller's base. It injects the seven named root view models and has a
 * MainMenuRootViewModel factory and initializer. Its six menu actions, such as showing a
 * MenuStages value or customizing the ship by an int, stay empty until a subclass overrides them.
 * Initialize casts its argument and calls the abstract InitializeMainMenuRoot, skipping
 * base.Initialize.
 */
using UnityEngine;

public abstract class MainMenuRootControllerBase : Controller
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
        return new MainMenuRootViewModel( this, true );
    }

    public virtual MainMenuRootViewModel CreateMainMenuRoot()
    {
        // Narrows the result of the base Create, and a mismatched type throws
        // InvalidCastException.
        return ( MainMenuRootViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        InitializeMainMenuRoot  ( ( MainMenuRootViewModel )viewModel );
    }

    public abstract void InitializeMainMenuRoot    ( MainMenuRootViewModel mainMenuRoot );

#region Controller Actions

    public virtual void Quit( MainMenuRootViewModel mainMenuRoot )
    {
    }

    public virtual void StartLevel( MainMenuRootViewModel mainMenuRoot )
    {
    }

    /// <summary>
    /// Takes the target stage as a MenuStages value, which this base ignores.
    /// </summary>
    public virtual void ShowMenu( MainMenuRootViewModel mainMenuRoot, MenuStages arg )
    {
    }

    public virtual void GetThePartyStarted( MainMenuRootViewModel mainMenuRoot )
    {
    }

    /// <summary>
    /// The int is not validated here, so an override decides which values are accepted.
    /// </summary>
    public virtual void CustomizePlayerShip( MainMenuRootViewModel mainMenuRoot, int arg )
    {
    }

    public virtual void Init( MainMenuRootViewModel mainMenuRoot )
    {
    }

#endregion
}

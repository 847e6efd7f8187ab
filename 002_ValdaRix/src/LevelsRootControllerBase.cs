/*
 * Declares the levels controller's base. It injects the seven named root view models plus
 * LevelController and has a LevelsRootViewModel factory and initializer. Its three level actions
 * stay empty until overridden. Initialize forwards to the abstract InitializeLevelsRoot without
 * calling the base version.
 */
using UnityEngine;

public abstract class LevelsRootControllerBase : Controller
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
    /// Unlike the roots above, this injection carries no name key.
    /// </summary>
    [Inject]
    public LevelController LevelController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new LevelsRootViewModel( this, true );
    }

    public virtual LevelsRootViewModel CreateLevelsRoot()
    {
        // The cast throws InvalidCastException if Create yields anything other than a
        // LevelsRootViewModel.
        return ( LevelsRootViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        InitializeLevelsRoot  ( ( LevelsRootViewModel )viewModel );
    }

    public abstract void InitializeLevelsRoot    ( LevelsRootViewModel levelsRoot );

#region Controller Actions

    public virtual void InitLevels( LevelsRootViewModel levelsRoot )
    {
    }

    /// <summary>
    /// The int argument is passed through unchecked, so any range rule belongs to an override.
    /// </summary>
    public virtual void CompleteLevel( LevelsRootViewModel levelsRoot, int arg )
    {
    }

    public virtual void LoadAndStartLevel( LevelsRootViewModel levelsRoot, int arg )
    {
    }

#endregion
}

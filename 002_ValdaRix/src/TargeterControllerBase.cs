/*
 * Declares a base for entities that target and fight. It injects the seven named root view models
 * and the Targeter, PowerUp and Ship controllers, and narrows view models to TargeterViewModel.
 * Its eight combat actions stay empty until overridden: targeting, relaxing, taking hits, dying,
 * respawning, charging and releasing a weapon by JoystickButton, and spawning a turret.
 */
using UnityEngine;

public abstract class TargeterControllerBase : Controller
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
    public TargeterController TargeterController { get; set; }

    [Inject]
    public PowerUpController PowerUpController { get; set; }

    [Inject]
    public ShipController ShipController { get; set; }

#endregion

    /// <summary>
    /// No CreateEmpty override appears here, so the view model that Create builds is decided
    /// elsewhere in the hierarchy.
    /// </summary>
    public virtual TargeterViewModel CreateTargeter()
    {
        return ( TargeterViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        InitializeTargeter  ( ( TargeterViewModel )viewModel );
    }

    public abstract void InitializeTargeter    ( TargeterViewModel targeter );

#region Controller Actions

    public virtual void SetTarget( TargeterViewModel targeter, TargeterViewModel arg )
    {
    }

    public virtual void Relax( TargeterViewModel targeter )
    {
    }

    /// <summary>
    /// The float argument is not checked here for sign or range.
    /// </summary>
    public virtual void GetHit( TargeterViewModel targeter, float arg )
    {
    }

    public virtual void Die( TargeterViewModel targeter )
    {
    }

    public virtual void Respawn( TargeterViewModel targeter )
    {
    }

    /// <summary>
    /// Charge and release take the same JoystickButton type, so an override can pair them button by
    /// button.
    /// </summary>
    public virtual void ChargeWeapon( TargeterViewModel targeter, JoystickButton arg )
    {
    }

    public virtual void ReleaseWeapon( TargeterViewModel targeter, JoystickButton arg )
    {
    }

    public virtual void SpawnTurret( TargeterViewModel targeter )
    {
    }

#endregion
}

/*
 * Base controller for power-up view models. CreateEmpty builds a plain PowerUpViewModel and
 * Initialize forwards to the abstract InitializePowerUp. Three virtual command handlers (Activate
 * with a targeter, DeActivate, and UsePowerUp with a float) do nothing until a subclass overrides
 * them. Root view models are injected by name and other controllers by type, so derived power-up
 * controllers can reach game, menu, shop and level state directly.
 */
using Invert.Common;
using Invert.Core.GraphDesigner;
using Invert.StateMachine;
using UnityEngine;


public abstract class PowerUpControllerBase : Controller {

    public override ViewModel CreateEmpty()
    {
        return new PowerUpViewModel(this, true);
    }
    
    /// <summary>
    /// The string key selects the instance registered as "GameRoot", not just any
    /// GameRootViewModel; the other named roots below work the same way.
    /// </summary>
    [Inject("GameRoot")]
    public  GameRootViewModel GameRoot
    {
        get;
        set;
    }
    
    [Inject("MainMenuRoot")]
    public  MainMenuRootViewModel MainMenuRoot
    {
        get;
        set;
    }
    
    [Inject("FacebookRoot")]
    public  FacebookRootViewModel FacebookRoot
    {
        get;
        set;
    }
    
    [Inject("SocialPlatformRoot")]
    public  SocialPlatformRootViewModel SocialPlatformRoot
    {
        get;
        set;
    }
    
    [Inject("ShopRoot")]
    public  ShopRootViewModel ShopRoot
    {
        get;
        set;
    }
    
    [Inject("LevelsRoot")]
    public  LevelsRootViewModel LevelsRoot
    {
        get;
        set;
    }
    
    [Inject("ShipCustomization")]
    public  ShipCustomizationViewModel ShipCustomization
    {
        get;
        set;
    }
    
    [Inject]
    public GameRootController GameRootController
    {
        get;
        set;
    }
    
    [Inject]
    public PurchasablePowerUpController PurchasablePowerUpController
    {
        get;
        set;
    }
    
    [Inject]
    public TargeterController TargeterController
    {
        get;
        set;
    }
    
    [Inject]
    public MysteryPowerUpController MysteryPowerUpController
    {
        get;
        set;
    }

    public virtual PowerUpViewModel CreatePowerUp()
    {
        return (PowerUpViewModel)Create();
    }

    /// <summary>
    /// Derived controllers reach this through base.Initialize before their own hooks, so
    /// InitializePowerUp runs first; the cast throws for a model that is not a PowerUpViewModel.
    /// </summary>
    public override void Initialize(ViewModel viewModel)
    {
       
        InitializePowerUp((PowerUpViewModel)viewModel);
    }
    public abstract void InitializePowerUp(PowerUpViewModel powerUp);

    /// <summary>
    /// Empty by default, so an Activate command has no effect unless a subclass overrides it.
    /// </summary>
    public virtual void Activate(PowerUpViewModel powerUp,TargeterViewModel arg)
    {
    }

    public virtual void DeActivate(PowerUpViewModel powerUp)
    {
    }

    public virtual void UsePowerUp(PowerUpViewModel powerUp,float arg)
    {
    }
}

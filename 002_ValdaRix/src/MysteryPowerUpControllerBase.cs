/*
 * Controller for mystery power-ups. It builds MysteryPowerUpViewModel instances, runs the
 * inherited power-up initialization and then the abstract InitializeMysteryPowerUp hook, and
 * receives a PowerUpController by injection.
 */
using Invert.Common;
using Invert.Core.GraphDesigner;
using Invert.StateMachine;
using UnityEngine;


public abstract class MysteryPowerUpControllerBase : PowerUpController {

    public override ViewModel CreateEmpty()
    {
        return new MysteryPowerUpViewModel(this, true);
    }
    public virtual MysteryPowerUpViewModel CreateMysteryPowerUp()
    {
        return (MysteryPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        // Runs after base.Initialize, so a subclass hook already sees the general power-up setup;
        // the cast throws for any other model type.
        InitializeMysteryPowerUp((MysteryPowerUpViewModel)viewModel);
    }
    public abstract void InitializeMysteryPowerUp(MysteryPowerUpViewModel mysteryPowerUp);
    [Inject]
    public PowerUpController PowerUpController
    {
        get;
        set;
    }
}

/*
 * Intermediate controller for time-limited power-ups that adds a typed factory and an abstract
 * InitializeTimeLimitedPowerUp hook; it does not override CreateEmpty, so the empty model comes
 * from PowerUpController.
 */
using Invert.Common;
using Invert.Core.GraphDesigner;
using Invert.StateMachine;
using UnityEngine;


public abstract class TimeLimitedPowerUpControllerBase : PowerUpController {
    public virtual TimeLimitedPowerUpViewModel CreateTimeLimitedPowerUp()
    {
        return (TimeLimitedPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeTimeLimitedPowerUp((TimeLimitedPowerUpViewModel)viewModel);
    }
    public abstract void InitializeTimeLimitedPowerUp(TimeLimitedPowerUpViewModel timeLimitedPowerUp);
}

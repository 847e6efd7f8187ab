/*
 * Controller for speed-up power-ups, which derive from the time-limited kind. It creates
 * SpeedUpPowerUpViewModel instances and, after the inherited initialization, calls the abstract
 * InitializeSpeedUpPowerUp hook.
 */
using Invert.Common;
using Invert.Core.GraphDesigner;
using Invert.StateMachine;
using UnityEngine;


public abstract class SpeedUpPowerUpControllerBase : TimeLimitedPowerUpController {

    public override ViewModel CreateEmpty()
    {
        return new SpeedUpPowerUpViewModel(this, true);
    }
    public virtual SpeedUpPowerUpViewModel CreateSpeedUpPowerUp()
    {
        // The cast throws if Create returns anything other than a SpeedUpPowerUpViewModel.
        return (SpeedUpPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeSpeedUpPowerUp((SpeedUpPowerUpViewModel)viewModel);
    }
    public abstract void InitializeSpeedUpPowerUp(SpeedUpPowerUpViewModel speedUpPowerUp);
}

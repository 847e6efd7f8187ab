/*
 * Controller for slow-down power-ups, which derive from the time-limited kind. It creates
 * SlowDownPowerUpViewModel instances and calls the abstract InitializeSlowDownPowerUp hook once
 * the inherited initialization is done.
 */
using Invert.Common;
using Invert.Core.GraphDesigner;
using Invert.StateMachine;
using UnityEngine;


public abstract class SlowDownPowerUpControllerBase : TimeLimitedPowerUpController {

    public override ViewModel CreateEmpty()
    {
        return new SlowDownPowerUpViewModel(this, true);
    }
    public virtual SlowDownPowerUpViewModel CreateSlowDownPowerUp()
    {
        return (SlowDownPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        // base.Initialize goes first so that all inherited setup is complete before this hook
        // runs.
        InitializeSlowDownPowerUp((SlowDownPowerUpViewModel)viewModel);
    }
    public abstract void InitializeSlowDownPowerUp(SlowDownPowerUpViewModel slowDownPowerUp);
}

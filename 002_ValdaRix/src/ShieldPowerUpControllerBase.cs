/*
 * Controller for shield power-ups, which derive from the amount-limited kind. It creates
 * ShieldPowerUpViewModel instances and, after the inherited initialization, calls the abstract
 * InitializeShieldPowerUp hook.
 */
using Invert.Common;
using Invert.Core.GraphDesigner;
using Invert.StateMachine;
using UnityEngine;


public abstract class ShieldPowerUpControllerBase : AmountLimitedPowerUpController {

    public override ViewModel CreateEmpty()
    {
        return new ShieldPowerUpViewModel(this, true);
    }
    public virtual ShieldPowerUpViewModel CreateShieldPowerUp()
    {
        // The cast throws if Create returns anything other than a ShieldPowerUpViewModel.
        return (ShieldPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeShieldPowerUp((ShieldPowerUpViewModel)viewModel);
    }
    public abstract void InitializeShieldPowerUp(ShieldPowerUpViewModel shieldPowerUp);
}

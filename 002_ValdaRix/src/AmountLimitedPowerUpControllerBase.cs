/// <summary>
/// Adds an amount-limited initialization step on top of the power-up chain, the counterpart of
/// TimeLimitedPowerUpControllerBase. It does not override CreateEmpty.
/// </summary>
public abstract class AmountLimitedPowerUpControllerBase : PowerUpController
{
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeAmountLimitedPowerUp((AmountLimitedPowerUpViewModel)viewModel);
    }

    public abstract void InitializeAmountLimitedPowerUp(AmountLimitedPowerUpViewModel amountLimitedPowerUp);
}

/// <summary>
/// A power-up whose capacity is spent by use, e.g. the damage a shield absorbs.
/// </summary>
public class AmountLimitedPowerUpViewModel : PowerUpViewModel
{
    public AmountLimitedPowerUpViewModel(AmountLimitedPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public AmountLimitedPowerUpViewModel()
    {
    }
}

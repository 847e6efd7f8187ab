/// <summary>
/// Shield power-up base; it adds nothing to the amount-limited power-up.
/// </summary>
public class ShieldPowerUpViewModelBase : AmountLimitedPowerUpViewModel
{
    public ShieldPowerUpViewModelBase(ShieldPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ShieldPowerUpViewModelBase()
    {
    }
}

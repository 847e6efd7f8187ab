/// <summary>
/// Health power-up base; it adds nothing to the power-up.
/// </summary>
public class HealthPowerUpViewModelBase : PowerUpViewModel
{
    public HealthPowerUpViewModelBase(HealthPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public HealthPowerUpViewModelBase()
    {
    }
}

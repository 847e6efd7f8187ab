/// <summary>
/// Slow-down power-up base; it adds nothing to the time-limited power-up.
/// </summary>
public class SlowDownPowerUpViewModelBase : TimeLimitedPowerUpViewModel
{
    public SlowDownPowerUpViewModelBase(SlowDownPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public SlowDownPowerUpViewModelBase()
    {
    }
}

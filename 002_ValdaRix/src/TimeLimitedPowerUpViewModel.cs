/// <summary>
/// A power-up whose capacity is spent over time while it is active (TimeLimitedPowerUpController).
/// </summary>
public class TimeLimitedPowerUpViewModel : PowerUpViewModel
{
    public TimeLimitedPowerUpViewModel(TimeLimitedPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public TimeLimitedPowerUpViewModel()
    {
    }
}

/// <summary>
/// Adds a shot to every volley while active (DoubleBarrelPowerUpController).
/// </summary>
public class DoubleBarrelPowerUpViewModel : TimeLimitedPowerUpViewModel
{
    public DoubleBarrelPowerUpViewModel(DoubleBarrelPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public DoubleBarrelPowerUpViewModel()
    {
    }

    public override string DisplayName { get { return "Double Barrel"; } }

    public override string Description { get { return "Fires one more shot at a time"; } }
}

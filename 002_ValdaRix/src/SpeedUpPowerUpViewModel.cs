/// <summary>
/// Speeds the ship up while active (SpeedUpPowerUpController).
/// </summary>
public class SpeedUpPowerUpViewModel : TimeLimitedPowerUpViewModel
{
    public SpeedUpPowerUpViewModel(SpeedUpPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public SpeedUpPowerUpViewModel()
    {
    }

    /// <summary>
    /// Rich text: the plus is drawn in lime where the label reads Unity color tags.
    /// </summary>
    public override string DisplayName { get { return "Speed<color=lime>+</color>"; } }

    /// <summary>
    /// Fixed text, the same for every instance.
    /// </summary>
    public override string Description { get { return "Makes your ship faster"; } }
}

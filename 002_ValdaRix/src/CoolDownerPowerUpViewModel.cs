/// <summary>
/// Shortens the weapon cooldown while active (CoolDownerPowerUpController).
/// </summary>
public class CoolDownerPowerUpViewModel : TimeLimitedPowerUpViewModel
{
    /// <summary>
    /// The controller must derive from the cool-downer base, so only that controller family can
    /// build this model.
    /// </summary>
    public CoolDownerPowerUpViewModel(CoolDownerPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    /// <summary>
    /// Builds a model without any controller.
    /// </summary>
    public CoolDownerPowerUpViewModel()
    {
    }

    /// <summary>
    /// Both texts are constants, so every instance shows the same name and description.
    /// </summary>
    public override string DisplayName { get { return "Cool Downer"; } }

    public override string Description { get { return "Your weapon cools down faster"; } }
}

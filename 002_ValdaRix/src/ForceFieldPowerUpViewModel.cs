/// <summary>
/// A field that stops every collision while active (ForceFieldView).
/// </summary>
public class ForceFieldPowerUpViewModel : TimeLimitedPowerUpViewModel
{
    public ForceFieldPowerUpViewModel(ForceFieldPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ForceFieldPowerUpViewModel()
    {
    }

    public override string DisplayName { get { return "Force Field"; } }

    public override string Description { get { return "Nothing gets through while it lasts"; } }
}

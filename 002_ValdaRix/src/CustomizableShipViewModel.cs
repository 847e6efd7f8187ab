/// <summary>
/// Adds nothing to its generated base.
/// </summary>
public class CustomizableShipViewModel : CustomizableShipViewModelBase
{
    public CustomizableShipViewModel(CustomizableShipControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
}

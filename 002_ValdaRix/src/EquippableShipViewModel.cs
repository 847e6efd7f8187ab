/// <summary>
/// Adds nothing to its generated base.
/// </summary>
public class EquippableShipViewModel : EquippableShipViewModelBase
{
    public EquippableShipViewModel(EquippableShipControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
}

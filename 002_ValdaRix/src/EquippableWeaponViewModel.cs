/// <summary>
/// Adds nothing to its generated base.
/// </summary>
public class EquippableWeaponViewModel : EquippableWeaponViewModelBase
{
    public EquippableWeaponViewModel(EquippableWeaponControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
}

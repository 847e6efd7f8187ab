/// <summary>
/// A power-up in the ship customization list; it adds nothing to the shop's power-up entry.
/// </summary>
public class EquippablePowerUpViewModel : PurchasablePowerUpViewModel
{
    public EquippablePowerUpViewModel(EquippablePowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
}

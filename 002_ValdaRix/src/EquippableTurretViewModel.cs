/// <summary>
/// A turret in the ship customization list; it adds nothing to the shop's turret entry.
/// </summary>
public class EquippableTurretViewModel : PurchasableTurretViewModel
{
    public EquippableTurretViewModel(EquippableTurretControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
}

/// <summary>
/// A turret in the ship customization list; it adds nothing to the shop's turret entry.
/// </summary>
public class EquippableTurretViewModel : PurchasableTurretViewModel
{
    public EquippableTurretViewModel(EquippableTurretControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    /// <summary>
    /// The list prices the turret as the shop does: its consumable price for the amount the player
    /// holds (what a slot's add button pays).
    /// </summary>
    public override void UpdatePrice(ThisGameDataModel gameData)
    {
        UpdateItemPrice(gameData);
    }
}

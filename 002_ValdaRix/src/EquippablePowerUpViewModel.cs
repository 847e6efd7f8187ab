/// <summary>
/// A power-up in the ship customization list; it adds nothing to the shop's power-up entry.
/// </summary>
public class EquippablePowerUpViewModel : PurchasablePowerUpViewModel
{
    public EquippablePowerUpViewModel(EquippablePowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    /// <summary>
    /// The list prices the power-up as the shop does: its consumable price for the amount the player
    /// holds (what a slot's add button pays).
    /// </summary>
    public override void UpdatePrice(ThisGameDataModel gameData)
    {
        UpdateItemPrice(gameData);
    }
}

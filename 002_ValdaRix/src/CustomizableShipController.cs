/// <summary>
/// A player's ship card (the equipped ship, a player to pick) is not bought or upgraded by its
/// own controller: the screens that show it route its Select and Upgrade (PlayersView to
/// CustomizePlayerShip, ShipCustomizationController to UpgradeShip).
/// </summary>
public class CustomizableShipController : CustomizableShipControllerBase {
    public override void Select(PurchasableItemViewModel purchasableItem) {
    }

    public override void Upgrade(PurchasableItemViewModel purchasableItem) {
    }
}

/// <summary>
/// An entry of the ship customization lists is picked, not bought: ShipCustomizationController
/// routes its Select and Upgrade (equip, put in the selected slot).
/// </summary>
public class EquippablePowerUpController : EquippablePowerUpControllerBase {

	public override void InitializeEquippablePowerUp(EquippablePowerUpViewModel equippablePowerUp)
    {
	}

	public override void Select(PurchasableItemViewModel purchasableItem)
	{
	}

	public override void Upgrade(PurchasableItemViewModel purchasableItem)
	{
	}

	/// <summary>
	/// A slot's Add buys one more (SlotController.AddConsumable): the entry then shows the new stock
	/// and the next price, as the shop's entries get them from the store's events.
	/// </summary>
	public override void Buy(PurchasableItemViewModel purchasableItem)
	{
		base.Buy(purchasableItem);
		purchasableItem.Amount = purchasableItem.GetUserAmount(ThisObvador.Instance.GameData);
		purchasableItem.UpdateItemPrice(ThisObvador.Instance.GameData);
	}
}

/// <summary>
/// An entry of the ship customization lists is picked, not bought: ShipCustomizationController
/// routes its Select and Upgrade (equip, put in the selected slot).
/// </summary>
public class EquippableTurretController : EquippableTurretControllerBase {

	public override void InitializeEquippableTurret(EquippableTurretViewModel equippableTurret)
    {
	}

	public override void Select(PurchasableItemViewModel purchasableItem)
	{
	}

	public override void Upgrade(PurchasableItemViewModel purchasableItem)
	{
	}
}

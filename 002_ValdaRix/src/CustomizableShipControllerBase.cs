/// <summary>
/// The equipped ship of a player's loadout, handled as a shop ship.
/// </summary>
public abstract class CustomizableShipControllerBase : PurchasableShipController
{
    public override ViewModel CreateEmpty()
    {
        return new CustomizableShipViewModel(this, true);
    }

    public virtual CustomizableShipViewModel CreateCustomizableShip()
    {
        return (CustomizableShipViewModel)Create();
    }
}

/// <summary>
/// Adds no behaviour beyond its base.
/// </summary>
public class EquippableShipController : EquippableShipControllerBase {

	public override void InitializeEquippableShip(EquippableShipViewModel equippableShip)
    {
	}
}

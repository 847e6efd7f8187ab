/// <summary>
/// Adds no behaviour beyond its base.
/// </summary>
public class CustomizableShipController : CustomizableShipControllerBase {
}

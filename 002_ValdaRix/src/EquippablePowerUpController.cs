/// <summary>
/// Adds no behaviour beyond its base.
/// </summary>
public class EquippablePowerUpController : EquippablePowerUpControllerBase {

	public override void InitializeEquippablePowerUp(EquippablePowerUpViewModel equippablePowerUp)
    {
	}
}

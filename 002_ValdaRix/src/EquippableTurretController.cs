/// <summary>
/// Adds no behaviour beyond its base.
/// </summary>
public class EquippableTurretController : EquippableTurretControllerBase {

	public override void InitializeEquippableTurret(EquippableTurretViewModel equippableTurret)
    {
	}
}

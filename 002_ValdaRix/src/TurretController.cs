using UnityEngine;

/// <summary>
/// Adds no behaviour beyond its base.
/// </summary>
public class TurretController : TurretControllerBase {

	public override void InitializeTurret(TurretViewModel turret)
    {
		//This code will execute only once when the view model was constructed and will never run again
	}
}

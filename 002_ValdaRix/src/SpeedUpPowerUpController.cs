/*
 * Raises a targeter ship's acceleration and top speed by half again when the power-up activates.
 * When the power-up's effect on that targeter is reset, it calls ResetToLastValue on both
 * properties.
 */
using UnityEngine;

public class SpeedUpPowerUpController : SpeedUpPowerUpControllerBase {

	public override void InitializeSpeedUpPowerUp(SpeedUpPowerUpViewModel speedUpPowerUp)
    {
		//This code will execute only once when the view model was constructed and will never run again
	}

    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTergeter)
    {
        base.Activate(powerUp, affectedTergeter);

        // Both LastValue fields are read before the boost and written back after it, so any change
        // the two assignments make to them is undone. ResetAffectedTargeter then works from these
        // saved values.
        var acceleration = (float)affectedTergeter.Ship.AccelerationProperty.LastValue;
        var topSpeed = (float)affectedTergeter.Ship.TopSpeedProperty.LastValue;

        // For example, an acceleration of 10 becomes 15 and a top speed of 20 becomes 30.
        affectedTergeter.Ship.Acceleration *= 1.5f;
        affectedTergeter.Ship.TopSpeed *= 1.5f;

        affectedTergeter.Ship.AccelerationProperty.LastValue = acceleration;
        affectedTergeter.Ship.TopSpeedProperty.LastValue = topSpeed;
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);

        powerUp.AffectedTargeter.Ship.AccelerationProperty.ResetToLastValue();
        powerUp.AffectedTargeter.Ship.TopSpeedProperty.ResetToLastValue();
    }
}

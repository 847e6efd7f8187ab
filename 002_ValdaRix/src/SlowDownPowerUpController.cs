/*
 * Halves a targeter ship's acceleration and top speed when the power-up activates, and calls
 * ResetToLastValue on both properties when the power-up's effect on that targeter is reset.
 */
using UnityEngine;

public class SlowDownPowerUpController : SlowDownPowerUpControllerBase {

 
	public override void InitializeSlowDownPowerUp(SlowDownPowerUpViewModel slowDownPowerUp)
    {
		
	}

    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTergeter)
    {
        base.Activate(powerUp, affectedTergeter);

        // Both LastValue fields are read before the halving and written back after it, so any
        // change the two assignments make to them is undone. ResetAffectedTargeter then works from
        // these saved values.
        var acceleration = (float)affectedTergeter.Ship.AccelerationProperty.LastValue;
        var topSpeed = (float)affectedTergeter.Ship.TopSpeedProperty.LastValue;

        // For example, an acceleration of 10 becomes 5 and a top speed of 20 becomes 10.
        affectedTergeter.Ship.Acceleration *= .5f;
        affectedTergeter.Ship.TopSpeed *= .5f;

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

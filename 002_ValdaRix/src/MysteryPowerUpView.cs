/*
 * When a random power-up is picked, spawns and activates it on the affected targeter. The empty
 * AfterBind skips the base step.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class MysteryPowerUpView : MysteryPowerUpViewViewBase {
	public override void RandomPowerUpChanged(PowerUpViewModel randomPowerUp) {
		base.RandomPowerUpChanged(randomPowerUp);

		if (randomPowerUp != null) {
			randomPowerUp.SpawnAndActivatePowerUp(affectedTargeterView.ThisTransform, affectedTargeterView);
		}
	}

	public override void AfterBind() {
	}
}

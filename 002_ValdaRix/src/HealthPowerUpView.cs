/*
 * Replaces AfterBind with an empty body, so the base step never runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class HealthPowerUpView : HealthPowerUpViewViewBase {
	public override void AfterBind() {
	}
}

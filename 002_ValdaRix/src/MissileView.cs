/*
 * The trail is switched off while the missile is disabled and switched on again 0.2 seconds after
 * each enable.
 */
using ValdaRix.Extensions;
using UnityEngine;

public class MissileView : MissileViewViewBase {
	public TrailRenderer Trail;

	public override void OnDisable() {
		base.OnDisable();
		Trail.enabled = false;
	}

	public override void OnEnable() {
		base.OnEnable();

		if (isActiveAndEnabled) {
			this.WaitAndDo(0.2f, () => Trail.enabled = true);
		}
	}
}

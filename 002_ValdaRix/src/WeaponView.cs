/*
 * Fires shots from the weapon on a targeter and animates a charge prop. On shooting, each shot
 * waiting in the barrel gets a pooled shot view. The view is placed ahead of the targeter, spread
 * sideways around the middle and given a speed. Charging grows the prop toward MaxChargeScale, and
 * leaving the charge state shrinks it back. State changes are ignored until the parent
 * TargeterView reports IsReady.
 */
using System.Collections;
using System.Collections.Generic;
using ValdaRix.Extensions;
using UnityEngine;

public class WeaponView : WeaponViewViewBase
{
	private Coroutine chargeWeapon;
	public Transform ChargeProp;
	public Vector3 MaxChargeScale = Vector3.one*0.5f;
	private Transform shotContainerTransform;
	private Transform thisTransform;
	private TargeterView targeter;
	public float shotCreationOffset = 0f;

	/// <summary>
	/// Returns null, so SetParent places shots at the scene root. By default SetParent keeps their
	/// world position.
	/// </summary>
	public Transform ShotContainerTransform
	{
		get { return null; }
	}

	public Transform ThisTransform
	{
		get { return thisTransform ?? (thisTransform = transform); }
	}

	public TargeterView Targeter
	{
		get { return targeter ?? (targeter = GetComponentInParent<TargeterView>()); }
	}

	/// <summary>
	/// Computed only while the field is 0 or below, so a positive value set on the component is
	/// used as is. Otherwise it is 1.3 times the collider radius: a radius of 1.2 gives 1.56.
	/// </summary>
	public float ShotCreationOffset {
		get {
			if (shotCreationOffset <= 0) {
				shotCreationOffset = Targeter.Collider.radius * 1.3f;
			}
			return shotCreationOffset;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();

		if (ChargeProp)
		{
			ChargeProp.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// The shot takes the targeter's rotation and starts with zero speed until
	/// OnShotTransformCreated sets it. The weapon sound plays only for index 0, so a volley is
	/// heard once.
	/// </summary>
	protected void CreateShotView(int shotIndex, float shotMiddleCount, Vector3 thisSideUp)
	{
		var shotViewModel = Weapon.ShotsInBarrel[shotIndex];
		ViewBase view = transform.InstantiateViewOrGetFromPool(Weapon.WeaponModel.ShotType, shotViewModel, Vector3.zero, Quaternion.identity);

		if (gameObject && Targeter && Targeter.gameObject)
		{
			var shotView = view as ShotView;
			if (shotView)
			{
				shotView.Shooter = Targeter;
				shotView.ThisTransform.position = Targeter.ThisTransform.position + thisSideUp * ShotCreationOffset;
				shotView.ThisTransform.eulerAngles = Targeter.ThisTransform.eulerAngles;
				shotView.ShotSpeed = Vector3.zero;

				if (shotIndex == 0) {
					AudioPlayer.Instance.PlayWeapon(Weapon.WeaponModel.WeaponName);
				}

				OnShotTransformCreated(shotView, shotIndex, shotMiddleCount);
			}
			else
			{
				Debug.LogWarning("View is not a shot view");
			}
		}
	}

	/// <summary>
	/// x spreads shots evenly around the middle. With 3 shots the middle is 1, so x is 1, 0 and -1
	/// times ShotWidth. Speed is ShotForce times the targeter's multiplier times 2, so a force of
	/// 10 gives 20 along the shot's up.
	/// </summary>
	protected virtual void OnShotTransformCreated(ShotView shotView, int shotIndex, float shotMiddleCount)
	{
		float x = shotMiddleCount - shotIndex;
		shotView.ThisTransform.localPosition = Vector3.right * x * shotView.ShotWidth  + Vector3.up * ShotCreationOffset;
		shotView.ThisTransform.SetParent(ShotContainerTransform);
		shotView.ThisTransform.localScale = ThisTransform.localScale;
        shotView.ShotSpeed = shotView.ThisTransform.up * Weapon.ShotForce * (!Targeter ? 1 : Targeter.ShotForceMultiplier)*2f;
	}

	/// <summary>
	/// The prop is lerped each frame by deltaTime * time, and the loop stops early if the prop is
	/// destroyed. The prop is then snapped to the exact target scale.
	/// </summary>
	protected IEnumerator SmoothScaleChargeProp(Vector3 targetScale, float time)
	{
		while (ChargeProp && Vector3.Distance(ChargeProp.localScale, targetScale) > 0)
		{
			ChargeProp.localScale = Vector3.Lerp(ChargeProp.localScale, targetScale, Time.deltaTime*time);
			yield return new WaitForEndOfFrame();
		}

		if (ChargeProp)
		{
			ChargeProp.localScale = targetScale;
		}
	}

	/// <summary>
	/// Only one scale animation runs at a time. No coroutine is started while the object is
	/// inactive in the hierarchy.
	/// </summary>
	private void ScaleCharge(Vector3 targetScale, float time)
	{
		if (chargeWeapon != null)
		{
			StopCoroutine(chargeWeapon);
		}

		if (ChargeProp && gameObject.activeInHierarchy)
		{
			chargeWeapon = StartCoroutine(SmoothScaleChargeProp(targetScale, time));
		}
	}

	/// <summary>
	/// Until the targeter is ready, state changes are dropped. Leaving Charging shrinks a prop that
	/// has any size at rate 4.
	/// </summary>
	public override void WeaponStateChanged(Invert.StateMachine.State state)
	{
		if (Targeter != null && Targeter.IsReady)
		{
			base.WeaponStateChanged(state);
			if (!(state is Charging))
			{
				if (ChargeProp)
				{
					if (ChargeProp.localScale.magnitude > 0)
					{
						ScaleCharge(Vector3.zero, 4f);
					}
				}
			}
		}
	}

	/// <summary>
	/// All shots use the heading read before the loop. The barrel is emptied afterwards.
	/// </summary>
	public override void OnShooting()
	{
		base.OnShooting();

		var heading = Targeter.ThisTransform.up;
		for (int i = 0; i < Weapon.ShotsInBarrel.Count; i++)
		{
			CreateShotView(i, (Weapon.ShotsInBarrel.Count - 1)*0.5f, heading);
		}

		Weapon.ShotsInBarrel.Clear();
	}

	public override void OnCharging()
	{
		base.OnCharging();

		// The ChargeTime > 0 check keeps the rate finite. A charge time of 2 gives a rate of 0.5.
		if (Weapon.ChargeTime > 0)
		{
			AudioPlayer.Instance.PlayWeapon(Weapon.WeaponModel.WeaponName, false);
			// The lerp factor is a rate, so a longer charge time grows the prop more slowly.
			ScaleCharge(MaxChargeScale, 1f / Weapon.ChargeTime);
		}
	}
}

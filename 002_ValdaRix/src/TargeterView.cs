/*
 * Moves a ship-like object with a Rigidbody and reacts when it is hit. Each frame it turns toward
 * its target or its movement direction, then steers its velocity toward a capped speed. Collisions
 * with shots and with other ships push it back and may report a hit to its Targeter model.
 * Subclasses supply MovementDirection. The state and ship callbacks from the base class drive
 * health bar colours, pooled ship models and debris. OnEnable keeps IsReady false for one second
 * before it sizes the collider, and WeaponView checks IsReady to ignore weapon state changes
 * before then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaRix.Extensions;
using Invert.StateMachine;
using UniRx;
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(TargetingStrategy))]
public abstract class TargeterView : TargeterViewViewBase, IOverrideCollisions
{
    protected Dictionary<ParticleSystem, float> particleSystemSpeeds;
    protected ShipView shipView;
    protected ParticleSystem[] particleSystems;
    protected SphereCollider thisCollider;

    /// <summary>
    /// Default tuning values. With ExplosionForce at 100, each push-back impulse is 50.
    /// </summary>
    protected TargeterView()
    {
        MinimumMovementThreshold = 0.01f;
        FreeRotationSpeed = 5f;
        AccelerationModifier = 1.0f;
        TopSpeedModifier = 1.0f;
        LockedOnRotationSpeed = 3f;
        SampleInterval = 0.2f;
        ColliderSize = 1.2f;
        ShotForceMultiplier = 1.0f;
        CollisionOverriders = new List<IOverrideCollisions>();
        ExplosionForce = 100f;
    }

    public bool IsReady { get; private set; }

    /// <summary>
    /// RigidBody and ThisTransform are used without null checks in several places, so they must be
    /// assigned before Update runs.
    /// </summary>
    public Rigidbody RigidBody;
    public Transform ThisTransform;
    public float MinimumMovementThreshold;
    public float FreeRotationSpeed;
    public float AccelerationModifier;
    public float TopSpeedModifier;
    public float LockedOnRotationSpeed;
    public float SampleInterval;
    public float ColliderSize;
    public float ShotForceMultiplier;
    /// <summary>
    /// Listeners that can claim a collision. When one of them handles it, no damage is recorded.
    /// </summary>
    public List<IOverrideCollisions> CollisionOverriders;
    public float ExplosionForce;

    /// <summary>
    /// Built on first access from all child particle systems and then cached, so systems added
    /// later are not picked up.
    /// </summary>
    protected ParticleSystem[] ParticleSystems
    {
        get { return particleSystems ?? (particleSystems = GetComponentsInChildren<ParticleSystem>()); }
    }

    /// <summary>
    /// Looks first on this object and then in its children. The result is cached until it is
    /// destroyed.
    /// </summary>
    public SphereCollider Collider
    {
        get
        {
            if (!thisCollider)
            {
                thisCollider = GetComponent<SphereCollider>();
                if (!thisCollider)
                {
                    thisCollider = GetComponentInChildren<SphereCollider>();
                }
            }
            return thisCollider;
        }
    }

    /// <summary>
    /// Returns false when the list is empty. The || stops at the first overrider that returns true,
    /// so the ones after it are not asked. The list is copied with ToArray, so an overrider can
    /// change CollisionOverriders while the loop runs.
    /// </summary>
    public bool HandleCollision(Transform colliderTransform)
    {
        var value = false;

        if (CollisionOverriders.Count > 0)
        {
            value = CollisionOverriders.ToArray()
                .Aggregate(false, (current, collisionOverrider) => current || collisionOverrider.HandleCollision(colliderTransform));
        }

        return value;
    }

    public void OnCollisionEnter(Collision collision)
    {
        OnCollision(collision.GetMainCollisionObject());
    }

    public void OnTriggerEnter(Collider other)
    {
        OnCollision(other.transform);
    }

    /// <summary>
    /// Shots always push this targeter back, even when they are its own or from its group. Damage
    /// applies only when the shooter is not this targeter, belongs to another group and no
    /// overrider claims the hit.
    /// </summary>
    private void OnCollision(Transform colliderTransform)
    {
        if (colliderTransform.HasTag(GameTag.Shots))
        {
            var shotView = colliderTransform.GetComponent<ShotView>();

            // The shot is pushed away from its shooter's position, not from the shot's own
            // position.
            PushTargeterBack(shotView.Shooter.ThisTransform);
           
            if (shotView.Shooter != this &&
                shotView.Shooter.Targeter.Group != Targeter.Group && 
                !HandleCollision(colliderTransform))
            {
                Targeter.LastHitter = shotView.Shooter.Targeter;
                // Damage is the firing weapon's Damage scaled by ShotView.SHOT_DAMAGE_MODIFIER,
                // and LastHitter is set first.
                Targeter.GetHit.Execute(shotView.Shot.ParentWeapon.Damage * ShotView.SHOT_DAMAGE_MODIFIER);
            }
        }
        else if (colliderTransform.HasTag(GameTag.Player) ||
                 colliderTransform.HasTag(GameTag.Enemy))
        {
            var otherTargeter = colliderTransform.GetComponent<TargeterView>();

            PushTargeterBack(otherTargeter.ThisTransform);

            AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Bump);

            if (otherTargeter.Targeter.Group != Targeter.Group &&
                !HandleCollision(colliderTransform))
            {
                Targeter.LastHitter = otherTargeter.Targeter;
                Targeter.GetHit.Execute(0.1f);
            }
        }
    }

    /// <summary>
    /// Applies an impulse of ExplosionForce * 0.5 along the unit vector away from fromTransform.
    /// Nothing happens if either object has been destroyed.
    /// </summary>
    private void PushTargeterBack(Transform fromTransform)
    {
        if (gameObject && fromTransform && fromTransform.gameObject)
        {

            RigidBody.AddForce(
                ExplosionForce * 0.5f *
                (ThisTransform.position - fromTransform.position)
                    .normalized
                , ForceMode.Impulse);
        }
    }

    public override void Update()
    {
        base.Update();

        UpdateTargeterMovement();
    }


    /// <summary>
    /// The velocity is reset so an object reused from the pool does not keep its old motion.
    /// IsReady stays false for one second, and only then is the collider set to ColliderSize.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        if (RigidBody)
            RigidBody.velocity = Vector3.zero;

        TargetingStrategy.enabled = true;

        IsReady = false;
        this.WaitAndDo(1f, () =>
        {
            Collider.radius = ColliderSize;
            IsReady = true;
        });
    }

    public override void OnDisable()
    {
        base.OnDisable();

        TargetingStrategy.enabled = false;

        // frees the reference for target
        ExecuteSetTarget(null);
    }

    public void OnShowAnimationEnded()
    {
    }
    
    /// <summary>
    /// When auto targeting is on, the strategy's selected target keeps feeding ExecuteSetTarget
    /// until AutoTargetProperty changes again. When it is off, the current target is cleared.
    /// </summary>
    public override void AutoTargetChanged(bool value)
    {
        if (value)
        {
            this.BindProperty(TargetingStrategy.SelectedTargetProperty, ExecuteSetTarget, true)
                .DisposeWhenChanged(Targeter.AutoTargetProperty);
        }
        else
        {
            ExecuteSetTarget(null);
        }
    }

    /// <summary>
    /// Subscribers get the position at most once per SampleInterval. With the default of 0.2 s that
    /// is five updates a second.
    /// </summary>
    protected override IObservable<Vector3> GetAvatarPositionObservable()
    {
        return PositionAsObservable.Sample(TimeSpan.FromSeconds(SampleInterval));
    }

    public override void ShipChanged(ShipViewModel ship)
    {
        base.ShipChanged(ship);

        // The old ship model goes back to the pool before the new one loads, and is no longer this
        // targeter's; with a null ship the targeter is left with no model.
        if (shipView && shipView.gameObject)
        {
            ObjectPooler.Instance.PoolObject(shipView.gameObject);
            shipView = null;
        }

        if (ship != null)
        {
            ThisTransform.InstantiateViewOrGetFromPoolAsync(ShipViewName, ship, OnShipViewLoaded);
        }
    }

    /// <summary>
    /// Hands the loaded ship view to Looper so its renderer gets set up.
    /// </summary>
    protected virtual void OnShipViewLoaded(ViewBase loadedShip)
    {
        shipView = loadedShip as ShipView;
        Looper.InitRenderer(shipView);
    }

    /// <summary>
    /// The ship model's name, with a "3D" suffix when the game runs in 3D mode.
    /// </summary>
    public virtual string ShipViewName
    {
        get { return Targeter.Ship.ShipModel.ShipName + (!ThisObvador.Instance.Is3D ? string.Empty : "3D"); }
    }

    public override void TargeterStateChanged(State value)
    {
        base.TargeterStateChanged(value);
    }

    /// <summary>
    /// Idle and attack mode both show a green health bar. A hit turns it red.
    /// </summary>
    public override void OnIdle()
    {
        if (shipView)
        {
            shipView.HealthBar.color = Color.green;
        }
    }


    public override void OnAttackMode()
    {
        OnIdle();
    }

    public override void OnGettingHit()
    {
        if (shipView)
        {
            shipView.HealthBar.color = Color.red;
        }
    }

    public override void OnDead()
    {
        ThisTransform.position.CreateDebreeHere();
    }
    

    /// <summary>
    /// Dead targeters neither turn nor move. Rotation is done before the velocity change.
    /// </summary>
    private void UpdateTargeterMovement()
    {
        if (Targeter.IsTargeterDead == false)
        {
            var movement = MovementDirection;
            LookAtTargetOrMovementDirection(movement);
            Move(movement);
        }
    }

    /// <summary>
    /// With a target, the targeter turns toward it. Otherwise it turns toward the way it is moving.
    /// </summary>
    protected void LookAtTargetOrMovementDirection(Vector3 movement)
    {
        if (Targeter.Target != null)
        {
            LookAtTarget();
        }
        else
        {
            // z is zeroed so the turn stays in the XY plane.
            movement.z = 0;

            // need to also provide a target as feeding a transform.up without any sort of target will cause the angle to flip quickly 180 degrees
            Vector3 target = ThisTransform.position + movement;

            var rotationDirection = (target - ThisTransform.position).normalized;
            // The lerp factor is smoothDeltaTime * FreeRotationSpeed, so at 60 fps with the
            // default of 5 each frame covers about 8% of the remaining turn.
            ThisTransform.up = Vector3.Lerp(ThisTransform.up, rotationDirection, Time.smoothDeltaTime*FreeRotationSpeed);
        }
    }

    /// <summary>
    /// A zero movement leaves the velocity unchanged. Example: a unit movement with Acceleration 10
    /// gives a desired speed of 10, which TopSpeed 6 clamps to 6. The velocity is then smoothed
    /// toward that value.
    /// </summary>
    protected void Move(Vector3 movement)
    {
        if (RigidBody && movement.magnitude > 0)
        {
            var desiredVelocity = movement*Targeter.Ship.Acceleration*AccelerationModifier;
            var clampedVelocity = Vector3.ClampMagnitude(desiredVelocity, Targeter.Ship.TopSpeed*TopSpeedModifier);

            var currentVelocity = RigidBody.velocity;
            RigidBody.velocity = Vector3.SmoothDamp(currentVelocity, clampedVelocity, ref currentVelocity, Time.smoothDeltaTime);
        }
    }

    protected abstract Vector3 MovementDirection { get; }

    /// <summary>
    /// The first call records each system's emission rate as its base. Later calls set emission to
    /// speed times base, so a base of 20 at speed 3 gives 60, and a targeter at rest emits nothing.
    /// </summary>
    protected void ChangeParticleSystemsSpeed()
    {
        if (particleSystemSpeeds == null)
        {
            particleSystemSpeeds = new Dictionary<ParticleSystem, float>();
            foreach (var particleSystem in ParticleSystems)
            {
                particleSystemSpeeds[particleSystem] = particleSystem.emissionRate;
            }
        }

        foreach (var particleSystem in ParticleSystems.Where(system => RigidBody))
        {
            particleSystem.emissionRate = RigidBody.velocity.magnitude*particleSystemSpeeds[particleSystem];
        }
    }

    /// <summary>
    /// The debug line is green for the player and red for others. The turn toward the target
    /// happens only while the targeter is able to move.
    /// </summary>
    protected void LookAtTarget()
    {
        if (Targeter.Target != null)
        {
            Debug.DrawLine(ThisTransform.position, Targeter.Target.AvatarPosition, this.HasTag(GameTag.Player) ? Color.green : Color.red); 
        }

        if (Targeter.IsTargeterAbleToMove && Targeter.Target != null)
        {
            var posDelta = Targeter.Target.AvatarPosition - ThisTransform.position;
            
            ThisTransform.up = Vector3.Lerp(ThisTransform.up, posDelta, Time.smoothDeltaTime * LockedOnRotationSpeed);
        }
    }
}

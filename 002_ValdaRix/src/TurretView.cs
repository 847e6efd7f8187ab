/*
 * Runs a turret that drifts toward its target until it is within a random stand-off distance. It
 * re-aims on a repeating timer and adds a small random wobble that fades each frame. The loaded
 * ship model's trail is hidden when the turret is off screen or disabled. It is shown again half a
 * second after the turret becomes visible.
 */
using ValdaRix.Extensions;
using UnityEngine;

public class TurretView : TurretViewViewBase
{
    private TrailRenderer trail;
    public int MoveInterval;
    private OutOfScreenNotifier outOfScreenNotifier;
    private Vector3 movementOffset;
    private Vector3 movementTarget;
    private Coroutine waitCoroutine;
    private Coroutine enableCoroutine;
    /// <summary>
    /// A negative value means no distance has been chosen yet.
    /// </summary>
    private float minDistanceFromTarget = -1f;

    public TurretView()
    {
        MoveInterval = 1;
    }

    /// <summary>
    /// Picked at random between 5 and 15 on first read and kept until OnEnable resets it, so each
    /// activation gets its own stand-off distance.
    /// </summary>
    private float MinDistanceFromTarget
    {
        get
        {
            if (minDistanceFromTarget < 0f)
            {
                minDistanceFromTarget = Random.Range(5f, 15f);
            }
            return minDistanceFromTarget;
        }
    }

    protected override Vector3 MovementDirection
    {
        get { return movementTarget + movementOffset; }
    }

    /// <summary>
    /// Takes the trail and the off-screen notifier from the loaded ship, so trail handling waits
    /// until a ship view has loaded.
    /// </summary>
    protected override void OnShipViewLoaded(ViewBase loadedShip)
    {
        base.OnShipViewLoaded(loadedShip);
        trail = loadedShip.GetComponentInChildren<TrailRenderer>();
        outOfScreenNotifier = loadedShip.GetComponentInChildren<OutOfScreenNotifier>();
        outOfScreenNotifier.PreOutOfScreen += OnBecameInvisible;
        outOfScreenNotifier.PostBackToScreen += OnBecameVisible;
    }

    public override void Update()
    {
        base.Update();

        // The wobble decays toward zero at a rate of smoothDeltaTime * 2 between the timed
        // changes.
        movementOffset = Vector3.Lerp(movementOffset, Vector3.zero, Time.smoothDeltaTime*2);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        minDistanceFromTarget = -1f;
        SetTrailVisibility(true);
        WaitAndChangeOffset();
    }

    /// <summary>
    /// Any pending timer is stopped first, so only one re-aim loop runs at a time.
    /// </summary>
    private void WaitAndChangeOffset()
    {
        if (waitCoroutine != null)
        {
            StopCoroutine(waitCoroutine);
        }
        waitCoroutine = this.WaitAndDo(MoveInterval, ChangeOffset);
    }

    private void ChangeOffset()
    {
        movementOffset = Random.insideUnitCircle * 0.7f;
        // Unit vector to the target, or zero when there is no target or it is within the stand-off
        // distance; MovementDirection adds the decaying wobble of up to 0.7. Each call schedules
        // the next, every MoveInterval seconds.
        movementTarget = (Targeter.Target != null && Vector3.Distance(Targeter.Target.AvatarPosition, Targeter.AvatarPosition) > MinDistanceFromTarget ? (Targeter.Target.AvatarPosition - Targeter.AvatarPosition).normalized : Vector3.zero);
        WaitAndChangeOffset();
    }


    public override void OnDisable()
    {
        base.OnDisable();
        SetTrailVisibility(false);
    }

    public void OnBecameVisible()
    {
        SetTrailVisibility(true);
    }

    protected void OnBecameInvisible()
    {
        SetTrailVisibility(false);
    }

    /// <summary>
    /// The trail is turned off at once and any pending enable is cancelled. It comes back after 0.5
    /// s only if asked to be visible while the component is active.
    /// </summary>
    private void SetTrailVisibility(bool isVisible)
    {
        if (trail && ThisTransform)
        {
            if (enableCoroutine != null)
            {
                StopCoroutine(enableCoroutine);
            }

            trail.enabled = false;

            if (isVisible && isActiveAndEnabled)
            {
                enableCoroutine = this.WaitAndDo(0.5f,
                    () =>
                    {
                        trail.enabled = true;
                    });
            }
        }
    }

    public void OnShowAnimationEnded()
    {
        base.OnShowAnimationEnded();
    }

    public override string ShipViewName
    {
        get { return "TurretShipView"; }
    }

    /// <summary>
    /// Base debris is created first, then the explosion sound plays.
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.EnemyExplosion);
    }
}

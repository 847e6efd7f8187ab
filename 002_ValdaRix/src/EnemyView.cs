/*
 * Steers an enemy by re-aiming at its target on a fixed interval and picks its animator set-up for
 * boss or normal enemies. Each time the object is enabled, it clears its random stand-off
 * distance, picks the animator controller and starts a loop: WaitAndLockOnTarget schedules
 * LockOnTarget after MoveInterval seconds, and LockOnTarget computes a direction and schedules the
 * next wait. The base class reads that direction through the MovementDirection override. On death
 * it plays explosion feedback, and a boss gets a bigger one.
 */
using System;
using Invert.MVP;
using UnityEngine;
using UnityEngine.UI;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine.Advertisements;

/// <summary>
/// Extends the EnemyView to provide extended behaviour.
/// </summary>
public class EnemyView : EnemyViewViewBase
{
    public Animator Animator;

    public RuntimeAnimatorController NormalAnimatorController;
    public RuntimeAnimatorController BossAnimatorController;

    public float MoveInterval = 1f;

    /// <summary>
    /// A value of -1 means no distance has been chosen yet. The property picks one in [5, 15] on
    /// its first read and keeps it until OnEnable clears it again.
    /// </summary>
    private float minDistanceFromTarget = -1f;
    private float MinDistanceFromTarget
    {
        get
        {
            if (minDistanceFromTarget < 0f)
            {
                minDistanceFromTarget = UnityEngine.Random.Range(5f, 15f);
            }
            return minDistanceFromTarget;
        }
    }

    private Vector3 movementTarget;

    protected override Vector3 MovementDirection
    {
        get { return movementTarget; }
    }

    private Coroutine waitCoroutine;

    public override void OnEnable()
    {
        base.OnEnable();

        // Clearing the distance here gives each enabling its own stand-off distance.
        minDistanceFromTarget = -1f;

        SetAnimationController();

        WaitAndLockOnTarget();
    }

    //! waits MoveInterval before locking on the target again.
    private void WaitAndLockOnTarget()
    {
        // Stops the pending wait first so that only one timer chain runs. Otherwise enabling the
        // object more than once would start parallel loops.
        if (waitCoroutine != null)
        {
            StopCoroutine(waitCoroutine);
        }

        waitCoroutine = this.WaitAndDo(MoveInterval, LockOnTarget);
    }

    //! moves towards the target while it is farther than the minimum distance.
    private void LockOnTarget()
    {
        // For example, with a stand-off of 12 the enemy gets a unit direction toward a target 20
        // units away, but gets zero for a target 10 units away or for no target.
        if(Targeter.Target != null &&
            Vector3.Distance(Targeter.Target.AvatarPosition, Targeter.AvatarPosition) > MinDistanceFromTarget)
        {
            movementTarget = Targeter.Target.AvatarPosition - Targeter.AvatarPosition;
            movementTarget = movementTarget.normalized;
        }
        else
        {
            movementTarget = Vector3.zero;
        }

        // Rescheduling here turns the two methods into a loop that repeats every MoveInterval
        // seconds.
        WaitAndLockOnTarget();

    }

    public void OnShowAnimationEnded()
    {
        base.OnShowAnimationEnded();
    }

    private void SetAnimationController()
    {
        ThisTransform.localScale = Vector3.one;

        // A non-boss is only switched back when it holds the boss controller, so any other
        // assigned controller stays.
        if (Enemy.IsBoss)
        {
            Animator.runtimeAnimatorController = BossAnimatorController;
        }
        else if (Animator.runtimeAnimatorController == BossAnimatorController)
        {
            Animator.runtimeAnimatorController = NormalAnimatorController;
        }
    }

    public override void IsBossChanged(bool isBoss)
    {
        base.IsBossChanged(isBoss);
        SetAnimationController();
    }

    public override void OnDead()
    {
        base.OnDead();
        if (Enemy.IsBoss)
        {
            // Boss death shakes the main camera, spawns a pooled explosion at the enemy's position
            // and plays the boss sound.
            Camera.main.gameObject.Shake(GameManager.Instance, 3, 0.4f, 55f, 0.5f);
            ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("BossExplosion", null, ThisTransform.position, default(Quaternion));
            AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.BossExplosion, true);
        }
        else
        {
            AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.EnemyExplosion, true);
        }
    }
}

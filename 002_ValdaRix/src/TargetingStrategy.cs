/*
 * Keeps a selected target for the view's Targeter, found by a subclass's FindTargetView. While
 * enabled, a search every half second replaces the selection when a different target is found. The
 * selection is cleared when the selected target's state turns Dead, when its game object is
 * destroyed, or when the component is disabled. The search subscription is registered for disposal
 * with both the Targeter and the View. The other members forward commands to the Targeter view
 * model.
 */
using UnityEngine;
using Invert.StateMachine;
using System;
using System.Linq;
using UniRx;

public abstract class TargetingStrategy : ViewComponent
{
    /// <summary>
    /// Created lazily by SelectedTargetProperty, so the property is never null when read.
    /// </summary>
    private P<TargeterViewModel> selectedTarget;
    private IDisposable searchInterval;
    private IDisposable targetDeath;
    /// <summary>
    /// Destroy subscription for the current target; replaced, not accumulated, on each new
    /// selection.
    /// </summary>
    private IDisposable targetDestroyed;

    protected abstract TargeterView FindTargetView();

    public P<TargeterViewModel> SelectedTargetProperty
    {
        get { return selectedTarget ?? (selectedTarget = new P<TargeterViewModel>()); }
    }

    public TargeterViewModel SelectedTarget
    {
        get { return SelectedTargetProperty.Value; }
        set
        {
            SelectedTargetProperty.Value = value;
            // Only the selected target's death clears the selection: each assignment disposes the
            // previous target's death subscription.
            if (targetDeath != null)
            {
                targetDeath.Dispose();
                targetDeath = null;
            }
            if (value != null)
            {
                targetDeath = value.TargeterStateProperty
                     .Where(s => s is Dead)
                     .Subscribe(_ => SelectedTarget = null);
            }
        }
    }

    protected void OnEnable()
    {
        StartLookingForTarget();
    }

    protected void OnDisable()
    {
        // Only clears the selection if a search was ever started; OnEnable restarts it.
        if (searchInterval != null)
        {
            SelectedTarget = null;
            searchInterval.Dispose();
        }
    }

    private void StartLookingForTarget()
    {
        // Disposing first keeps a single search running even if this is called repeatedly.
        if (searchInterval != null)
        {
            searchInterval.Dispose();
        }

        // The first search happens half a second after subscribing, not immediately.
        searchInterval = Observable.Interval(TimeSpan.FromSeconds(.5f))
           .Subscribe(u =>
            {
                var target = FindTargetView();
                // When nothing is found, or the same target again, the previous selection stays.
                if (target && SelectedTarget != target.Targeter)
                {
                    SelectedTarget = target.Targeter;
                    // One destroy subscription, for the newly selected target, owned by that
                    // target's object; the previous target's is disposed.
                    if (targetDestroyed != null)
                    {
                        targetDestroyed.Dispose();
                    }
                    targetDestroyed = target.gameObject
                        .OnDestroyObservable()
                        .Subscribe(_ => SelectedTarget = null)
                        .DisposeWith(target.gameObject)
                        .DisposeWith(target);
                }
            })
            .DisposeWith(Targeter)
            .DisposeWith(View);
    }

    public virtual TargeterViewModel Targeter
    {
        // The explicit cast throws when the view's model is of another type.
        get { return (TargeterViewModel)View.ViewModelObject; }
    }

    public virtual void ExecuteSetTarget(TargeterViewModel targeter)
    {
        // Each Execute method passes a command of the Targeter, with its argument if any, to
        // View.ExecuteCommand.
        View.ExecuteCommand<TargeterViewModel>(Targeter.SetTarget, targeter);
    }

    public virtual void ExecuteRelax()
    {
        View.ExecuteCommand(Targeter.Relax);
    }

    public virtual void ExecuteGetHit(float arg)
    {
        View.ExecuteCommand<float>(Targeter.GetHit, arg);
    }

    public virtual void ExecuteDie()
    {
        View.ExecuteCommand(Targeter.Die);
    }

    public virtual void ExecuteRespawn()
    {
        View.ExecuteCommand(Targeter.Respawn);
    }

    public virtual void ExecuteChargeWeapon(JoystickButton arg)
    {
        View.ExecuteCommand<JoystickButton>(Targeter.ChargeWeapon, arg);
    }

    public virtual void ExecuteReleaseWeapon(JoystickButton arg)
    {
        View.ExecuteCommand<JoystickButton>(Targeter.ReleaseWeapon, arg);
    }

    public virtual void ExecuteSpawnTurret()
    {
        View.ExecuteCommand(Targeter.SpawnTurret);
    }
}

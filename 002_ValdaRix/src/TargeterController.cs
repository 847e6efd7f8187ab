/*
 * Runs each targeter's combat behaviour: weapon slots, state hooks, stun and recovery, damage,
 * kills and auto-shooting. InitializeTargeter wires subscriptions that rebuild the weapon slots
 * when a ship is set and pass state changes to overridable hooks. It also schedules a first
 * Recover after one second. Auto-shoot keeps one interval timer per targeter, with a period taken
 * from StunTime. Each tick charges the weapon on the Bottom button, or releases it once it is
 * fully charged. Getting hit stuns the targeter for StunTime, then Recover either re-applies the
 * current target or relaxes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Invert.Core;
using Invert.StateMachine;
using UniRx;

public class TargeterController : TargeterControllerBase
{

    /// <summary>
    /// One timer per targeter served by this controller; starting a new one always disposes that
    /// targeter's old one.
    /// </summary>
    private readonly Dictionary<TargeterViewModel, SingleAssignmentDisposable> autoShootIntervals = new Dictionary<TargeterViewModel, SingleAssignmentDisposable>();
    /// <summary>
    /// One map for the whole controller, cleared on each InitWeaponSlots call. It holds the slots
    /// of the targeter whose ship was set most recently.
    /// </summary>
    protected Dictionary<JoystickButton, SlotViewModel> slots;
    

    public override void InitializeTargeter(TargeterViewModel targeter)
    {
        //This code will execute only once when the view model was constructed and will never run again
        slots = new Dictionary<JoystickButton, SlotViewModel>(JoystickManager.WeaponButtons.Length);

        // Kill counts start at zero, and OnDead raises the last hitter's count.
        targeter.Kills = 0;
        // Null ships are filtered out, so clearing the ship does not rebuild the slots.
        targeter.ShipProperty.Where(s => s != null).Subscribe(s => InitWeaponSlots(targeter));
        targeter.TargeterStateProperty.Subscribe(s => TargeterStateChanged(targeter, s));

        // A one-off timer that, after one second, either re-applies the current target or relaxes,
        // through Recover.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => Recover(targeter));

        // Turning auto-shoot on starts the timer. Turning it off disposes this targeter's timer if
        // one is still live.
        targeter.AutoShootProperty.Subscribe(isAutoShoot =>
        {
            if (isAutoShoot)
            {
                StartAutoShooting(targeter);
            }
            else
            {
                var autoShootInterval = AutoShootInterval(targeter);
                if (autoShootInterval != null && !autoShootInterval.IsDisposed)
                {
                    autoShootInterval.Dispose();
                }
            }
        });

        // Covers a targeter whose AutoShoot is already on when it is initialized.
        if (targeter.AutoShoot)
        {
            StartAutoShooting(targeter);
        }
	}

    private void StartAutoShooting(TargeterViewModel targeter)
    {
        StartShooting(targeter);
        // Each stun time change restarts the timer, since the interval uses the stun time, until
        // auto-shoot is next switched.
        targeter.StunTimeProperty.Subscribe(_ => StartShooting(targeter)).DisposeWhenChanged(targeter.AutoShootProperty);
    }

    private SingleAssignmentDisposable AutoShootInterval(TargeterViewModel targeter)
    {
        SingleAssignmentDisposable autoShootInterval;
        // Returns null when this targeter has never had a timer.
        return autoShootIntervals.TryGetValue(targeter, out autoShootInterval) ? autoShootInterval : null;
    }

    private void StartShooting(TargeterViewModel targeter)
    {
        // Sets the period from StunTime, with a floor of 0.01 seconds. For example, a StunTime of
        // 0.5 fires every half second, and a StunTime of 0 or less fires every 0.01 seconds.
        var interval = Mathf.Max(targeter.StunTime, 0.01f);
        var autoShootInterval = AutoShootInterval(targeter);
        // The old timer is disposed first, so a targeter never has two intervals firing at once.
        if (autoShootInterval != null && !autoShootInterval.IsDisposed)
        {
            autoShootInterval.Dispose();
        }
        // The new timer also ends when StunTime or AutoShoot changes, or when the targeter is
        // disposed.
        autoShootIntervals[targeter] = Observable.Interval(TimeSpan.FromSeconds(interval))
                                       .Subscribe(l => ShootWeapons(targeter))
                                       .DisposeWhenChanged(targeter.StunTimeProperty)
                                       .DisposeWhenChanged(targeter.AutoShootProperty)
                                       .DisposeWith(targeter) as SingleAssignmentDisposable;
    }

    private void ShootWeapons(TargeterViewModel targeter)
    {
        // A tick does nothing while the targeter is dead, has no target, or has auto-shoot off.
        if (!targeter.IsTargeterDead && targeter.Target != null && targeter.AutoShoot)
        {
            var autoShootInterval = AutoShootInterval(targeter);
            if (autoShootInterval == null || !autoShootInterval.IsDisposed)
            {
                // Successive ticks charge until the weapon state is FullyCharged, then release.
                // They always use the Bottom button, which is the only button ChargeWeapon and
                // ReleaseWeapon act on.
                ExecuteCommand(targeter.Ship.Weapon.WeaponState is FullyCharged ? targeter.ReleaseWeapon : targeter.ChargeWeapon, JoystickButton.Bottom);
            }
        }
    }

    protected void TargeterStateChanged(TargeterViewModel targeter, State value)
    {
        // Each state type is checked separately, with no else between the checks.
        if (value is Idle)
        {
            OnIdle(targeter);
        }
        if (value is AttackMode)
        {
            OnAttackMode(targeter);
        }
        if (value is GettingHit)
        {
            OnGettingHit(targeter);
        }
        if (value is Dead)
        {
            OnDead(targeter);
        }
    }

    public virtual void OnIdle(TargeterViewModel targeter) { }

    public virtual void OnAttackMode(TargeterViewModel targeter) { }

    public virtual void OnGettingHit(TargeterViewModel targeter)
    {
        GetStunned(targeter);
    }
    public virtual void OnDead(TargeterViewModel targeter) {
        // Iterates over a ToList snapshot, so DeActivate can change ActivePowerUps without
        // breaking the loop.
        foreach (var powerUp in targeter.ActivePowerUps.ToList())
        {
            powerUp.DeActivate.Execute(null);
        }
        if (targeter.LastHitter != null)
        {
            targeter.LastHitter.Kills++;
        }
    }

    protected virtual void InitWeaponSlots(TargeterViewModel targeter)
    {
        slots.Clear();
        foreach (var button in JoystickManager.WeaponButtons)
        {
            var joystickButton = button;
            // SingleOrDefault throws if two slots share the same button, and gives null if no slot
            // has it.
            var slotViewModel = targeter.Ship.Slots.SingleOrDefault(s => s.Button == joystickButton);
            // A slot is kept only if it is available and has a consumable item ID.
            if (slotViewModel != null && slotViewModel.IsAvailable && !String.IsNullOrEmpty(slotViewModel.ConsumableItemID))
            {
                slots.Add(button,slotViewModel);
            }
        }
    }

    protected virtual void GetStunned(TargeterViewModel targeter)
    {
        // With a positive StunTime, Recover runs after that many seconds. With zero or a negative
        // value, it runs at once.
        if (targeter.StunTime > 0)
        {
            Observable.Timer(TimeSpan.FromSeconds(targeter.StunTime)).Subscribe(l => Recover(targeter));
        }
        else
        {
            Recover(targeter);
        }
    }

    private void Recover(TargeterViewModel targeter)
    {
        // Recover runs the SetTarget command again with the current target, or the Relax command
        // when there is none.
        if (targeter.Target != null)
        {
            ExecuteCommand(targeter.SetTarget, targeter.Target);
        }
        else
        {
            ExecuteCommand(targeter.Relax);
        }
    }

    public override void SetTarget(TargeterViewModel targeter, TargeterViewModel enemy)
    {
        base.SetTarget(targeter, enemy);

        targeter.Target = enemy;
	}

    public override void GetHit(TargeterViewModel targeter, float damage)
    {
        base.GetHit(targeter, damage);

        // For example, health 30 with damage 10 leaves health at 20. Damage of 30 or more executes
        // Die instead, and Health keeps its old value of 30.
        var health = targeter.Ship.Health - damage;
        if (health > 0)
        {
            targeter.Ship.Health = health;
        }
        else
        {
            targeter.Die.Execute(null);
        }
    }

    public override void ChargeWeapon(TargeterViewModel targeter, JoystickButton button)
    {
        base.ChargeWeapon(targeter,button);

        // Only the Bottom button, and only a targeter able to move, charges the weapon.
        // ReleaseWeapon applies the same condition.
        if (targeter.IsTargeterAbleToMove && button == JoystickButton.Bottom)
        {
            targeter.Ship.Weapon.Charge.Execute(null);
        }
    }


    public override void ReleaseWeapon(TargeterViewModel targeter, JoystickButton button)
    {
        base.ReleaseWeapon(targeter,button);

        if (targeter.IsTargeterAbleToMove && button == JoystickButton.Bottom)
        {
            targeter.Ship.Weapon.Release.Execute(null);
        }

    }

}

/*
 * Base weapon view that binds to the Weapon model's state property. It turns each state change
 * into a call to one of five per-state hooks, which are all empty here. CreateModel takes its
 * model through a WeaponController resolved from GameManager.Container.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;
using Invert.StateMachine;

public class WeaponViewViewBase : WeaponViewBase
{
    public WeaponViewViewBase()
    {
    }

    [HideInInspector]
    [UFRequireInstanceMethod("WeaponStateChanged")]
    [UFToggleGroup("WeaponState")]
    public bool _BindWeaponState = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponController>());
    }

    public virtual void WeaponStateChanged(Invert.StateMachine.State value)
    {
        // These are separate if statements, not else-ifs. A state that is an instance of more than
        // one of these types triggers every matching hook in this order, and a null state triggers
        // none.
        if ((value as FullyCharged) != null) 
        {
            OnFullyCharged();
        }

        if ((value as Shooting) != null) 
        {
            OnShooting();
        }

        if ((value as Charging) != null) 
        {
            OnCharging();
        }

        if ((value as Ready) != null) 
        {
            OnReady();
        }

        if ((value as CoolingDown) != null) 
        {
            OnCoolingDown();
        }
    }

    /// <summary>
    /// Per-state hooks are no-ops here; subclasses override the ones they need.
    /// </summary>
    public virtual void OnFullyCharged()
    {
    }

    public virtual void OnShooting()
    {
    }

    public virtual void OnCharging()
    {
    }

    public virtual void OnReady()
    {
    }

    public virtual void OnCoolingDown()
    {
    }

    public override void Bind()
    {

        base.Bind();
        if (_BindWeaponState)
        {
            // The property is cast to P<State> so that its type matches the Action<State> handler;
            // with _BindWeaponState false, no state changes reach WeaponStateChanged.
            ViewBindings.BindProperty(this as IBindable, (P<Invert.StateMachine.State>)Weapon._WeaponStateProperty, (System.Action<Invert.StateMachine.State>)WeaponStateChanged );
        }
    }
}

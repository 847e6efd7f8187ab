/*
 * Holds a power-up's reactive state: a state machine, a capacity in seconds, the affected targeter
 * and a derived depleted flag. Bind creates these properties and ties the depleted flag to a
 * computation over its dependents. It also feeds the Activate and DeActivate commands into the
 * matching state machine transitions, and attaches the depleted flag to the DeActivate transition.
 * Subclasses supply the depletion rule by overriding ComputeIsCapacityDepleated.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.Attributes;
using UniRx;
using System;

[DiagramInfoAttribute("uFrameObvador")]
public class PowerUpViewModelBase : ViewModel  {

    public PowerUpViewModelBase(PowerUpControllerBase controller, bool initialize = true) : base( controller, initialize){ }
    

    public PowerUpViewModelBase() : base(){}

    public PowerUpState _PowerUpStateProperty;

    /// <summary>
    /// Total number of seconds of the power up.
    /// There is not really a hard max on this number.
    /// </summary>
    public P<float> _CapacityProperty;

    public P<TargeterViewModel> _AffectedTargeterProperty;

    /// <summary>
    /// If this property is true, then the ability won't be usable because the capacity is used up.
    /// </summary>
    public P<bool> _IsCapacityDepleatedProperty;                         
    

    public override void Bind()
    {
        base.Bind();
        // These properties must be created before ResetIsCapacityDepleated runs, because it reads
        // both the flag and the Capacity property it depends on.
        _PowerUpStateProperty = new PowerUpState(this, "PowerUpState");
        _CapacityProperty = new P<System.Single>(this, "Capacity");
        _AffectedTargeterProperty = new P<TargeterViewModel>(this, "AffectedTargeter");
        _IsCapacityDepleatedProperty = new P<System.Boolean>(this, "IsCapacityDepleated");

        ResetIsCapacityDepleated();

        _Activate.Subscribe(_PowerUpStateProperty.Activate);
        _DeActivate.Subscribe(_PowerUpStateProperty.DeActivate);

        _PowerUpStateProperty.DeActivate.AddComputer(_IsCapacityDepleatedProperty);
    }

    IDisposable _IsCapacityDepleatedDisposable;
    

    protected CommandWithSenderAndArgument<PowerUpViewModel, TargeterViewModel> _Activate;

    protected CommandWithSender<PowerUpViewModel> _DeActivate;

    protected CommandWithSenderAndArgument<PowerUpViewModel, System.Single> _UsePowerUp;

    public virtual void ResetIsCapacityDepleated()
    {
        // Disposing the previous computed binding first keeps repeated resets from stacking
        // subscriptions.
        if (_IsCapacityDepleatedDisposable != null) _IsCapacityDepleatedDisposable.Dispose();                 
        _IsCapacityDepleatedDisposable = this._IsCapacityDepleatedProperty.ToComputed(ComputeIsCapacityDepleated, GetIsCapacityDepleatedDependents().ToArray()).DisposeWith(this);   
    }

    public virtual bool ComputeIsCapacityDepleated()
    {
        // The base rule reports false, meaning not depleted, until a subclass overrides it.
        return default(bool);       
    }

    public virtual IEnumerable<IObservableProperty> GetIsCapacityDepleatedDependents()
    {
        // In this base, Capacity is the only dependent, so the flag is recomputed when Capacity
        // changes.
        yield return _CapacityProperty;
        yield break;
    }
}

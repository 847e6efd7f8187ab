/*
 * Holds combat data for one targeter: the current target, the auto-target and auto-shoot flags, a
 * TargeterState, the avatar position, the ship and the last hitter. It also keeps the stun time,
 * group, kill count and active power-ups. Bind creates each property, wires the power-up
 * collection's change event to an empty virtual handler, and subscribes five commands to
 * TargeterState methods.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class TargeterViewModelBase : ViewModel {    
    /// <summary>
    /// Target and LastHitter both point at other targeters; SetTarget carries the new target as its
    /// argument.
    /// </summary>
    public P<TargeterViewModel> _TargetProperty;
    public P<System.Boolean> _AutoTargetProperty;
    public P<System.Boolean> _AutoShootProperty;
    public TargeterState _TargeterStateProperty;
    public P<UnityEngine.Vector3> _AvatarPositionProperty;
    public P<ShipViewModel> _ShipProperty;
    public P<TargeterViewModel> _LastHitterProperty;
    public P<System.Single> _StunTimeProperty;
    public P<System.Int32> _GroupProperty;
    public P<System.Int32> _KillsProperty;
    public ModelCollection<PowerUpViewModel> _ActivePowerUpsProperty;
    
    // Commands
    protected CommandWithSenderAndArgument<TargeterViewModel, TargeterViewModel> _SetTarget;
    protected CommandWithSender<TargeterViewModel> _Relax;
    protected CommandWithSenderAndArgument<TargeterViewModel, float> _GetHit;
    protected CommandWithSender<TargeterViewModel> _Die;
    protected CommandWithSender<TargeterViewModel> _Respawn;
    protected CommandWithSenderAndArgument<TargeterViewModel, JoystickButton> _ChargeWeapon;
    protected CommandWithSenderAndArgument<TargeterViewModel, JoystickButton> _ReleaseWeapon;
    protected CommandWithSender<TargeterViewModel> _SpawnTurret;
    public TargeterViewModelBase(TargeterControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public TargeterViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _TargetProperty = new P<TargeterViewModel>(this,"Target");
        _AutoTargetProperty = new P<System.Boolean>(this,"AutoTarget");
        _AutoShootProperty = new P<System.Boolean>(this,"AutoShoot");
        // Created before the subscriptions below, which take method groups from this instance and
        // would throw on a null one.
        _TargeterStateProperty = new TargeterState(this,"TargeterState");
        _AvatarPositionProperty = new P<UnityEngine.Vector3>(this,"AvatarPosition");
        _ShipProperty = new P<ShipViewModel>(this,"Ship");
        _LastHitterProperty = new P<TargeterViewModel>(this,"LastHitter");
        _StunTimeProperty = new P<System.Single>(this,"StunTime");
        _GroupProperty = new P<System.Int32>(this,"Group");
        _KillsProperty = new P<System.Int32>(this,"Kills");
        _ActivePowerUpsProperty = new ModelCollection<PowerUpViewModel>(this,"ActivePowerUps");
        _ActivePowerUpsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(ActivePowerUpsCollectionChanged);
        // SetTarget feeds LockOn, while Relax, GetHit, Die and Respawn feed the TargeterState
        // methods of the same name.
        _SetTarget.Subscribe(_TargeterStateProperty.LockOn);         
        _Relax.Subscribe(_TargeterStateProperty.Relax);         
        _GetHit.Subscribe(_TargeterStateProperty.GetHit);         
        _Die.Subscribe(_TargeterStateProperty.Die);         
        _Respawn.Subscribe(_TargeterStateProperty.Respawn);        
    }
    /// <summary>
    /// Empty hook for changes to ActivePowerUps; a subclass overrides it to react when power-ups
    /// are added or removed.
    /// </summary>
    protected virtual void ActivePowerUpsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
}

/*
 * Defines the data, commands and weapon state machine for a weapon, plus a Unity view base that
 * seeds and drives it. When bound, the view model creates its observable properties and a
 * WeaponState, then subscribes six commands to the state machine's same-named triggers so that
 * executing a command can move the weapon between states. WeaponState builds the transition graph
 * in Compose: Ready goes to Charging or Shooting, Charging to Ready, FullyCharged or Shooting,
 * FullyCharged to Shooting or Ready, Shooting to CoolingDown, and CoolingDown back to Ready. The
 * view copies its serialized field values into a freshly requested view model and forwards Execute
 * calls to the view model's commands.
 */
using Invert.StateMachine;
using Invert.uFrame;
using Invert.uFrame.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UniRx;
/// <summary>
/// Holds the weapon's observable settings, its current-state machine, the shot collection and the
/// commands a view can execute; derived classes can override the collection hook.
/// </summary>
[uFrame.Attributes.DiagramInfo("uFrameObvador")]
public class WeaponViewModelBase : ViewModel 
{
    /// <summary>
    /// Each P&lt;T&gt; is created in Bind, with the given string as its property name, so these
    /// fields are null until Bind has run.
    /// </summary>
    public P<System.Single> _DamageProperty;
    public P<System.Int32> _ShotLimitProperty;
    public P<System.Single> _CooldownTimeProperty;
    /// <summary>
    /// Tracks the weapon's current state; the command subscriptions in Bind feed its triggers.
    /// </summary>
    public WeaponState _WeaponStateProperty;
    public P<System.Single> _ChargeTimeProperty;
    public P<System.Boolean> _IsAutoFireProperty;
    public P<System.Boolean> _IsChargeRequiredProperty;
    public P<System.Single> _ShotForceProperty;
    public P<System.Int32> _ShotsPerFireProperty;
    public P<System.Boolean> _HasFullChargeBonusProperty;
    /// <summary>
    /// Items in the barrel; changes are reported to ShotsInBarrelCollectionChanged once Bind has
    /// attached the handler.
    /// </summary>
    public ModelCollection<ShotViewModel> _ShotsInBarrelProperty;
    /// <summary>
    /// The sender type is WeaponViewModel, so handlers receive the concrete view model; all of
    /// these except Release are subscribed to state triggers in Bind.
    /// </summary>
    protected CommandWithSender<WeaponViewModel> _Release;
    protected CommandWithSender<WeaponViewModel> _Charge;
    protected CommandWithSender<WeaponViewModel> _Cooldown;
    protected CommandWithSender<WeaponViewModel> _Fire;
    protected CommandWithSender<WeaponViewModel> _AbortCharge;
    protected CommandWithSender<WeaponViewModel> _FullyCharge;
    protected CommandWithSender<WeaponViewModel> _GetReady;

        /// <summary>
        /// Passes the controller and the initialize flag straight to the base ViewModel
        /// constructor.
        /// </summary>
        public WeaponViewModelBase(WeaponControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public WeaponViewModelBase()
    {
    }

        /// <summary>
        /// Order matters: the base binding runs first, then every property and the state machine
        /// are created, and only then are commands subscribed, because the subscriptions read
        /// triggers from _WeaponStateProperty and would fail if it were still null.
        /// </summary>
        public override void Bind()
    {
        base.Bind();
        _DamageProperty = new P<float>(this, "Damage");
        _ShotLimitProperty = new P<int>(this, "ShotLimit");
        _CooldownTimeProperty = new P<float>(this, "CooldownTime");
        // The state machine is registered on this view model under the property name it is given,
        // like the plain properties.
        _WeaponStateProperty = new WeaponState(this, "WeaponState");
        _ChargeTimeProperty = new P<float>(this, "ChargeTime");
        _IsAutoFireProperty = new P<bool>(this, "IsAutoFire");
        _IsChargeRequiredProperty = new P<bool>(this, "IsChargeRequired");
        _ShotForceProperty = new P<float>(this, "ShotForce");
        _ShotsPerFireProperty = new P<int>(this, "ShotsPerFire");
        _HasFullChargeBonusProperty = new P<bool>(this, "HasFullChargeBonus");
        _ShotsInBarrelProperty = new ModelCollection<ShotViewModel>(this, "ShotsInBarrel");
        // The handler is attached right after the collection is created, so changes made later in
        // binding or at run time reach the overridable hook.
        _ShotsInBarrelProperty.CollectionChanged += ShotsInBarrelCollectionChanged;
        // Subscribing a command to a trigger means each execution of Charge fires the machine's
        // Charge trigger; whether a state change follows depends on which state is current and
        // which triggers it registered in Compose. The command fields must already be assigned
        // when Bind runs, since Subscribe is called on them here.
        _Charge.Subscribe(_WeaponStateProperty.Charge);
        _Cooldown.Subscribe(_WeaponStateProperty.Cooldown);
        _Fire.Subscribe(_WeaponStateProperty.Fire);
        _AbortCharge.Subscribe(_WeaponStateProperty.AbortCharge);
        _FullyCharge.Subscribe(_WeaponStateProperty.FullyCharge);
        _GetReady.Subscribe(_WeaponStateProperty.GetReady);
    }

    /// <summary>
    /// Empty hook that derived view models override to react to additions or removals in
    /// ShotsInBarrel.
    /// </summary>
    protected virtual void ShotsInBarrelCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

}
/// <summary>
/// State machine for a weapon: it owns one trigger per command name and one instance of each state,
/// all created lazily, and wires them into transitions in Compose.
/// </summary>
public class WeaponState: StateMachine
{
    
        /// <summary>
        /// Backing fields for the lazily created triggers; each is null until its property is first
        /// read.
        /// </summary>
        private StateMachineTrigger _Charge;

        private StateMachineTrigger _Cooldown;

        private StateMachineTrigger _Fire;

        private StateMachineTrigger _AbortCharge;

        private StateMachineTrigger _FullyCharge;

        private StateMachineTrigger _GetReady;

        /// <summary>
        /// Backing fields for the lazily created states; one object per state is kept for the
        /// machine's lifetime.
        /// </summary>
        private FullyCharged _FullyCharged;

        private Shooting _Shooting;

        private Charging _Charging;

        private Ready _Ready;

        private CoolingDown _CoolingDown;

        public WeaponState(ViewModel vm, string propertyName) : base(vm, propertyName)
        {
        }

        /// <summary>
        /// Creates the trigger on first read and returns that same instance afterwards, so Bind's
        /// subscription and Compose's AddTrigger calls refer to one shared trigger object.
        /// </summary>
        public virtual StateMachineTrigger Charge
        {
            get
            {
                if (this._Charge == null)
                {
                    this._Charge = new StateMachineTrigger(this, "Charge");
                }
                return this._Charge;
            }
        }

        public virtual StateMachineTrigger Cooldown
        {
            get
            {
                if (this._Cooldown == null)
                {
                    this._Cooldown = new StateMachineTrigger(this, "Cooldown");
                }
                return this._Cooldown;
            }
        }

        public virtual StateMachineTrigger Fire
        {
            get
            {
                if (this._Fire == null)
                {
                    this._Fire = new StateMachineTrigger(this, "Fire");
                }
                return this._Fire;
            }
        }

        public virtual StateMachineTrigger AbortCharge
        {
            get
            {
                if (this._AbortCharge == null)
                {
                    this._AbortCharge = new StateMachineTrigger(this, "AbortCharge");
                }
                return this._AbortCharge;
            }
        }

        public virtual StateMachineTrigger FullyCharge
        {
            get
            {
                if (this._FullyCharge == null)
                {
                    this._FullyCharge = new StateMachineTrigger(this, "FullyCharge");
                }
                return this._FullyCharge;
            }
        }

        public virtual StateMachineTrigger GetReady
        {
            get
            {
                if (this._GetReady == null)
                {
                    this._GetReady = new StateMachineTrigger(this, "GetReady");
                }
                return this._GetReady;
            }
        }

        /// <summary>
        /// The machine starts in Ready, the same lazily created instance that Compose wires up.
        /// </summary>
        public override State StartState
        {
            get
            {
                return this.Ready;
            }
        }

        /// <summary>
        /// The lazy getter guarantees a single FullyCharged object, so the transitions that point
        /// at it in Compose and the entry added to the states list are the same object.
        /// </summary>
        public virtual FullyCharged FullyCharged
        {
            get
            {
                if (this._FullyCharged == null)
                {
                    this._FullyCharged = new FullyCharged();
                }
                return this._FullyCharged;
            }
        }

        public virtual Shooting Shooting
        {
            get
            {
                if (this._Shooting == null)
                {
                    this._Shooting = new Shooting();
                }
                return this._Shooting;
            }
        }

        public virtual Charging Charging
        {
            get
            {
                if (this._Charging == null)
                {
                    this._Charging = new Charging();
                }
                return this._Charging;
            }
        }

        public virtual Ready Ready
        {
            get
            {
                if (this._Ready == null)
                {
                    this._Ready = new Ready();
                }
                return this._Ready;
            }
        }

        public virtual CoolingDown CoolingDown
        {
            get
            {
                if (this._CoolingDown == null)
                {
                    this._CoolingDown = new CoolingDown();
                }
                return this._CoolingDown;
            }
        }

        /// <summary>
        /// Sets each state's owner, creates its outgoing transitions and binds machine triggers to
        /// them before adding the state to the list. Worked path: starting in Ready, Charge leads
        /// to Charging, FullyCharge to FullyCharged, Fire to Shooting, Cooldown to CoolingDown and
        /// GetReady back to Ready.
        /// </summary>
        public override void Compose(List<State> states)
        {
            base.Compose(states);
            // The owning machine is assigned before any transition or trigger is attached to the
            // state.
            this.FullyCharged.StateMachine = this;
            // A StateTransition names the move and gives its source and target state; here firing
            // while fully charged leads to Shooting.
            this.FullyCharged.Fire = new StateTransition("Fire", this.FullyCharged, this.Shooting);
            this.FullyCharged.AbortCharge = new StateTransition("AbortCharge", this.FullyCharged, this.Ready);
            // AddTrigger links the machine-wide trigger to this state's transition, so the same
            // Fire trigger can lead to Shooting from FullyCharged, Charging or Ready, each through
            // its own transition object.
            this.FullyCharged.AddTrigger(this.Fire, this.FullyCharged.Fire);
            this.FullyCharged.AddTrigger(this.AbortCharge, this.FullyCharged.AbortCharge);
            states.Add(this.FullyCharged);
            this.Shooting.StateMachine = this;
            // Shooting registers only Cooldown, so CoolingDown is its only outgoing transition
            // here.
            this.Shooting.Cooldown = new StateTransition("Cooldown", this.Shooting, this.CoolingDown);
            this.Shooting.AddTrigger(this.Cooldown, this.Shooting.Cooldown);
            states.Add(this.Shooting);
            this.Charging.StateMachine = this;
            // Charging has three exits: abort back to Ready, finish charging into FullyCharged, or
            // fire early into Shooting.
            this.Charging.AbortCharge = new StateTransition("AbortCharge", this.Charging, this.Ready);
            this.Charging.FullyCharge = new StateTransition("FullyCharge", this.Charging, this.FullyCharged);
            this.Charging.Fire = new StateTransition("Fire", this.Charging, this.Shooting);
            this.Charging.AddTrigger(this.AbortCharge, this.Charging.AbortCharge);
            this.Charging.AddTrigger(this.FullyCharge, this.Charging.FullyCharge);
            this.Charging.AddTrigger(this.Fire, this.Charging.Fire);
            states.Add(this.Charging);
            this.Ready.StateMachine = this;
            // From Ready the weapon can either start charging or fire at once.
            this.Ready.Charge = new StateTransition("Charge", this.Ready, this.Charging);
            this.Ready.Fire = new StateTransition("Fire", this.Ready, this.Shooting);
            this.Ready.AddTrigger(this.Charge, this.Ready.Charge);
            this.Ready.AddTrigger(this.Fire, this.Ready.Fire);
            states.Add(this.Ready);
            this.CoolingDown.StateMachine = this;
            // CoolingDown registers only GetReady, which returns the weapon to Ready and closes
            // the cycle.
            this.CoolingDown.GetReady = new StateTransition("GetReady", this.CoolingDown, this.Ready);
            this.CoolingDown.AddTrigger(this.GetReady, this.CoolingDown.GetReady);
            states.Add(this.CoolingDown);
        }
}
/// <summary>
/// State reached when a charge completes; Compose assigns its Fire and AbortCharge transitions.
/// </summary>
public class FullyCharged: State
{
    
        private StateTransition _Fire;

        private StateTransition _AbortCharge;

        public FullyCharged()
        {
        }

        public virtual StateTransition Fire
        {
            get
            {
                return this._Fire;
            }
            set
            {
                this._Fire = value;
            }
        }

        public virtual StateTransition AbortCharge
        {
            get
            {
                return this._AbortCharge;
            }
            set
            {
                this._AbortCharge = value;
            }
        }

        /// <summary>
        /// Fixed state name that identifies this state.
        /// </summary>
        public override string Name
        {
            get
            {
                return "FullyCharged";
            }
        }

        /// <summary>
        /// Asks the state to take its stored Fire transition; the property is null until Compose
        /// has set it.
        /// </summary>
        private void FireTransition()
        {
            this.Transition(this.Fire);
        }

        private void AbortChargeTransition()
        {
            this.Transition(this.AbortCharge);
        }
}
/// <summary>
/// State entered from Ready by Charge; Compose gives it transitions to Ready, FullyCharged and
/// Shooting.
/// </summary>
public class Charging: State
{
    
        private StateTransition _AbortCharge;

        private StateTransition _FullyCharge;

        private StateTransition _Fire;

        public Charging()
        {
        }

        public virtual StateTransition AbortCharge
        {
            get
            {
                return this._AbortCharge;
            }
            set
            {
                this._AbortCharge = value;
            }
        }

        public virtual StateTransition FullyCharge
        {
            get
            {
                return this._FullyCharge;
            }
            set
            {
                this._FullyCharge = value;
            }
        }

        public virtual StateTransition Fire
        {
            get
            {
                return this._Fire;
            }
            set
            {
                this._Fire = value;
            }
        }

        public override string Name
        {
            get
            {
                return "Charging";
            }
        }

        /// <summary>
        /// Each of these private helpers passes one stored transition to Transition, so they depend
        /// on Compose having run first.
        /// </summary>
        private void AbortChargeTransition()
        {
            this.Transition(this.AbortCharge);
        }

        private void FullyChargeTransition()
        {
            this.Transition(this.FullyCharge);
        }

        private void FireTransition()
        {
            this.Transition(this.Fire);
        }
}
/// <summary>
/// State entered from Shooting; its only transition, set in Compose, leads back to Ready.
/// </summary>
public class CoolingDown: State
{
    
        private StateTransition _GetReady;

        public CoolingDown()
        {
        }

        public virtual StateTransition GetReady
        {
            get
            {
                return this._GetReady;
            }
            set
            {
                this._GetReady = value;
            }
        }

        public override string Name
        {
            get
            {
                return "CoolingDown";
            }
        }

        private void GetReadyTransition()
        {
            this.Transition(this.GetReady);
        }
}
/// <summary>
/// Unity view base for a weapon: it requests a view model from the weapon controller, seeds it from
/// the fields below and offers one Execute method per command.
/// </summary>
[uFrame.Attributes.DiagramInfo("uFrameObvador")]
public  abstract class WeaponViewBase : ViewBase 
{
    /// <summary>
    /// These serialized values are hidden from the inspector and copied into the view model by
    /// InitializeViewModel; later edits to the fields do not reach an already initialized view
    /// model.
    /// </summary>
    [uFrame.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    public float _Damage;
    [uFrame.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    public int _ShotLimit;
    [UnityEngine.HideInInspector()]
    [uFrame.Attributes.UFGroup("View Model Properties")]
    public float _CooldownTime;
    [UnityEngine.HideInInspector()]
    [uFrame.Attributes.UFGroup("View Model Properties")]
    public float _ChargeTime;
    [UnityEngine.HideInInspector()]
    [uFrame.Attributes.UFGroup("View Model Properties")]
    public bool _IsAutoFire;
    [uFrame.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    public bool _IsChargeRequired;
    [uFrame.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    public float _ShotForce;
    [UnityEngine.HideInInspector()]
    [uFrame.Attributes.UFGroup("View Model Properties")]
    public int _ShotsPerFire;
    [uFrame.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    public bool _HasFullChargeBonus;

    protected WeaponViewBase()
    {
    }

        /// <summary>
        /// Declares WeaponViewModel as the type this view works with.
        /// </summary>
        public override Type ViewModelType
    {
        get
        {
            return typeof(WeaponViewModel);
        }
    }

        /// <summary>
        /// Typed access to ViewModelObject; the cast throws if a view model of another type has
        /// been assigned.
        /// </summary>
        public WeaponViewModel Weapon
    {
        get
        {
            return (WeaponViewModel)this.ViewModelObject;
        }
        set
        {
            ViewModelObject = value;
        }
    }

        /// <summary>
        /// Resolves the WeaponController from GameManager.Container and asks RequestViewModel to
        /// produce this view's model through it.
        /// </summary>
        public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponController>());
    }

        /// <summary>
        /// Writes each serialized field to the view model property with the same name; the cast
        /// assumes the model passed in is a WeaponViewModel.
        /// </summary>
        protected override void InitializeViewModel(ViewModel viewModel)
    {
        var vm = (WeaponViewModel)viewModel;
        vm.Damage = this._Damage;
        vm.ShotLimit = this._ShotLimit;
        vm.CooldownTime = this._CooldownTime;
        vm.ChargeTime = this._ChargeTime;
        vm.IsAutoFire = this._IsAutoFire;
        vm.IsChargeRequired = this._IsChargeRequired;
        vm.ShotForce = this._ShotForce;
        vm.ShotsPerFire = this._ShotsPerFire;
        vm.HasFullChargeBonus = this._HasFullChargeBonus;
    }

    /// <summary>
    /// Each Execute method sends one of the view model's commands through ExecuteCommand, and so
    /// needs Weapon to be set.
    /// </summary>
    public virtual void ExecuteRelease()
    {
        this.ExecuteCommand(Weapon.Release);
    }

    public virtual void ExecuteCharge()
    {
        this.ExecuteCommand(Weapon.Charge);
    }

    public virtual void ExecuteCooldown()
    {
        this.ExecuteCommand(Weapon.Cooldown);
    }

    public virtual void ExecuteFire()
    {
        this.ExecuteCommand(Weapon.Fire);
    }

    public virtual void ExecuteAbortCharge()
    {
        this.ExecuteCommand(Weapon.AbortCharge);
    }

    public virtual void ExecuteFullyCharge()
    {
        this.ExecuteCommand(Weapon.FullyCharge);
    }

    public virtual void ExecuteGetReady()
    {
        this.ExecuteCommand(Weapon.GetReady);
    }
}

/// <summary>
/// View model shared by players, enemies and turrets. ParentPowerUp is a plain field that
/// PowerUpViewModel.AffectedTargeter sets.
/// </summary>
public class TargeterViewModel : TargeterViewModelBase
{
    /// <summary>
    /// Holds whatever ParentPowerUp was last set to; null until then.
    /// </summary>
    private PowerUpViewModel _ParentPowerUp;

    /// <summary>
    /// Passes the controller and initialize flag straight to TargeterViewModelBase.
    /// </summary>
    public TargeterViewModel(TargeterControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public TargeterViewModel()
    {
    }

    /// <summary>
    /// True only in the Dead state; Respawn leaves it.
    /// </summary>
    public virtual bool IsTargeterDead
    {
        // A type test on the current state: Idle, AttackMode and GettingHit all give false.
        get { return TargeterState is Dead; }
    }

    /// <summary>
    /// A dead or stunned (GettingHit) targeter neither aims nor fires.
    /// </summary>
    public virtual bool IsTargeterAbleToMove
    {
        // Idle and AttackMode both count as able to move; only Dead and GettingHit give false.
        get { return !(TargeterState is Dead) && !(TargeterState is GettingHit); }
    }

    public virtual TargeterViewModel Target
    {
        // Reads and writes go through _TargetProperty, so the value lives in the bound property,
        // not in a field here.
        get { return _TargetProperty.Value; }
        set { _TargetProperty.Value = value; }
    }

    public virtual P<bool> AutoTargetProperty { get { return _AutoTargetProperty; } }
    public virtual bool AutoTarget
    {
        get { return _AutoTargetProperty.Value; }
        set { _AutoTargetProperty.Value = value; }
    }

    public virtual P<bool> AutoShootProperty { get { return _AutoShootProperty; } }
    public virtual bool AutoShoot
    {
        get { return _AutoShootProperty.Value; }
        set { _AutoShootProperty.Value = value; }
    }

    /// <summary>
    /// Returns the TargeterState machine object itself, while TargeterState below returns its
    /// current state.
    /// </summary>
    public virtual TargeterState TargeterStateProperty { get { return _TargeterStateProperty; } }
    public virtual Invert.StateMachine.State TargeterState
    {
        get { return _TargeterStateProperty.Value; }
        set { _TargeterStateProperty.Value = value; }
    }

    public virtual UnityEngine.Vector3 AvatarPosition
    {
        get { return _AvatarPositionProperty.Value; }
        set { _AvatarPositionProperty.Value = value; }
    }

    public virtual P<ShipViewModel> ShipProperty { get { return _ShipProperty; } }
    public virtual ShipViewModel Ship
    {
        get { return _ShipProperty.Value; }
        // Setting a ship also points its ParentTargeter back here; null sets nothing.
        set
        {
            // Stored first; the back-link is set only for a non-null ship, and replacing a ship
            // does not touch the previous ship's ParentTargeter.
            _ShipProperty.Value = value;
            if (value != null)
                value.ParentTargeter = this;
        }
    }

    public virtual TargeterViewModel LastHitter
    {
        get { return _LastHitterProperty.Value; }
        set { _LastHitterProperty.Value = value; }
    }

    public virtual P<float> StunTimeProperty { get { return _StunTimeProperty; } }
    public virtual float StunTime
    {
        get { return _StunTimeProperty.Value; }
        set { _StunTimeProperty.Value = value; }
    }

    public virtual int Group
    {
        get { return _GroupProperty.Value; }
        set { _GroupProperty.Value = value; }
    }

    public virtual P<int> KillsProperty { get { return _KillsProperty; } }
    public virtual int Kills
    {
        get { return _KillsProperty.Value; }
        set { _KillsProperty.Value = value; }
    }

    /// <summary>
    /// The backing collection is returned itself, and there is no setter.
    /// </summary>
    public virtual ModelCollection<PowerUpViewModel> ActivePowerUps { get { return _ActivePowerUpsProperty; } }

    /// <summary>
    /// Each command has a setter so WireCommands can assign it; the value wraps a controller method
    /// with this view model as sender.
    /// </summary>
    public virtual CommandWithSenderAndArgument<TargeterViewModel, TargeterViewModel> SetTarget { get { return _SetTarget; } set { _SetTarget = value; } }
    public virtual CommandWithSender<TargeterViewModel> Relax { get { return _Relax; } set { _Relax = value; } }
    /// <summary>
    /// GetHit carries a float argument, handed on to the controller's GetHit.
    /// </summary>
    public virtual CommandWithSenderAndArgument<TargeterViewModel, float> GetHit { get { return _GetHit; } set { _GetHit = value; } }
    public virtual CommandWithSender<TargeterViewModel> Die { get { return _Die; } set { _Die = value; } }
    public virtual CommandWithSender<TargeterViewModel> Respawn { get { return _Respawn; } set { _Respawn = value; } }
    /// <summary>
    /// Both take a JoystickButton argument, passed to the controller along with this view model as
    /// sender.
    /// </summary>
    public virtual CommandWithSenderAndArgument<TargeterViewModel, JoystickButton> ChargeWeapon { get { return _ChargeWeapon; } set { _ChargeWeapon = value; } }
    public virtual CommandWithSenderAndArgument<TargeterViewModel, JoystickButton> ReleaseWeapon { get { return _ReleaseWeapon; } set { _ReleaseWeapon = value; } }
    public virtual CommandWithSender<TargeterViewModel> SpawnTurret { get { return _SpawnTurret; } set { _SpawnTurret = value; } }

    /// <summary>
    /// Plain get and set on _ParentPowerUp, with no check or side effect.
    /// </summary>
    public virtual PowerUpViewModel ParentPowerUp { get { return _ParentPowerUp; } set { _ParentPowerUp = value; } }

    /// <summary>
    /// The controller must be a TargeterControllerBase; the commands exist before Bind subscribes
    /// them to the state machine.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        // An as-cast: any other controller type leaves c null, and building the first command then
        // throws.
        var c = controller as TargeterControllerBase;
        // Each command pairs this view model as sender with the controller's method of the same
        // name.
        SetTarget = new CommandWithSenderAndArgument<TargeterViewModel, TargeterViewModel>(this, c.SetTarget);
        Relax = new CommandWithSender<TargeterViewModel>(this, c.Relax);
        GetHit = new CommandWithSenderAndArgument<TargeterViewModel, float>(this, c.GetHit);
        Die = new CommandWithSender<TargeterViewModel>(this, c.Die);
        Respawn = new CommandWithSender<TargeterViewModel>(this, c.Respawn);
        ChargeWeapon = new CommandWithSenderAndArgument<TargeterViewModel, JoystickButton>(this, c.ChargeWeapon);
        ReleaseWeapon = new CommandWithSenderAndArgument<TargeterViewModel, JoystickButton>(this, c.ReleaseWeapon);
        // SpawnTurret, like Relax, Die and Respawn, takes no argument beyond the sender.
        SpawnTurret = new CommandWithSender<TargeterViewModel>(this, c.SpawnTurret);
    }
}

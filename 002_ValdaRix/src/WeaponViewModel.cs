/*
 * Exposes a weapon's stats as reactive properties whose backing fields live in the base class;
 * each plain getter or setter reads or writes that property's Value, so a write reaches anything
 * subscribed to it. WireCommands builds one sender command per controller action, and
 * ShotsInBarrelCollectionChanged links newly added shots to this weapon. WeaponController drives
 * the cycle from here: it reads ChargeTime, CooldownTime, IsAutoFire, IsChargeRequired and
 * ShotsPerFire as WeaponStateProperty changes, and fills ShotsInBarrel when Shooting begins.
 */
using System.Linq;

/// <summary>
/// View model of a ship's weapon. Shots added to ShotsInBarrel point their ParentWeapon back here,
/// which is where a hit reads its damage.
/// </summary>
public class WeaponViewModel : WeaponViewModelBase
{
    /// <summary>
    /// Plain field, like ShipViewModel.ShipModel: the data the weapon was made from.
    /// </summary>
    public WeaponModel WeaponModel;

    /// <summary>
    /// Parent links are plain fields, not reactive properties, so setting them notifies no
    /// subscriber.
    /// </summary>
    private ShipViewModel _ParentShip;
    private PurchasableWeaponViewModel _ParentPurchasableWeapon;

    public WeaponViewModel(WeaponControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public WeaponViewModel()
    {
    }

    public virtual P<float> DamageProperty { get { return _DamageProperty; } }
    public virtual float Damage
    {
        get { return _DamageProperty.Value; }
        set { _DamageProperty.Value = value; }
    }

    /// <summary>
    /// Unlike its neighbours, ShotLimit exposes only the value here, with no public accessor for
    /// its property.
    /// </summary>
    public virtual int ShotLimit
    {
        get { return _ShotLimitProperty.Value; }
        set { _ShotLimitProperty.Value = value; }
    }

    /// <summary>
    /// Seconds from Cooldown to GetReady. The controller reads it when CoolingDown begins, so a
    /// change during a cooldown only affects the next one.
    /// </summary>
    public virtual P<float> CooldownTimeProperty { get { return _CooldownTimeProperty; } }
    public virtual float CooldownTime
    {
        get { return _CooldownTimeProperty.Value; }
        set { _CooldownTimeProperty.Value = value; }
    }

    /// <summary>
    /// The state machine itself, not a P&lt;T&gt;; WeaponController subscribes to it to start and
    /// drop each timer.
    /// </summary>
    public virtual WeaponState WeaponStateProperty { get { return _WeaponStateProperty; } }
    public virtual Invert.StateMachine.State WeaponState
    {
        get { return _WeaponStateProperty.Value; }
        set { _WeaponStateProperty.Value = value; }
    }

    /// <summary>
    /// Seconds from Charging to FullyCharge, read as charging begins; with 1.5, FullyCharge runs
    /// 1.5 s after Charge unless the state moves on first.
    /// </summary>
    public virtual P<float> ChargeTimeProperty { get { return _ChargeTimeProperty; } }
    public virtual float ChargeTime
    {
        get { return _ChargeTimeProperty.Value; }
        set { _ChargeTimeProperty.Value = value; }
    }

    /// <summary>
    /// True fires as soon as the charge is full, without waiting for Release.
    /// </summary>
    public virtual P<bool> IsAutoFireProperty { get { return _IsAutoFireProperty; } }
    public virtual bool IsAutoFire
    {
        get { return _IsAutoFireProperty.Value; }
        set { _IsAutoFireProperty.Value = value; }
    }

    /// <summary>
    /// True makes a Release while still Charging abort the charge instead of firing it.
    /// </summary>
    public virtual P<bool> IsChargeRequiredProperty { get { return _IsChargeRequiredProperty; } }
    public virtual bool IsChargeRequired
    {
        get { return _IsChargeRequiredProperty.Value; }
        set { _IsChargeRequiredProperty.Value = value; }
    }

    public virtual P<float> ShotForceProperty { get { return _ShotForceProperty; } }
    public virtual float ShotForce
    {
        get { return _ShotForceProperty.Value; }
        set { _ShotForceProperty.Value = value; }
    }

    /// <summary>
    /// Shots loaded per volley: 3 adds three new ShotViewModels to the barrel, and 0 adds none.
    /// </summary>
    public virtual P<int> ShotsPerFireProperty { get { return _ShotsPerFireProperty; } }
    public virtual int ShotsPerFire
    {
        get { return _ShotsPerFireProperty.Value; }
        set { _ShotsPerFireProperty.Value = value; }
    }

    public virtual P<bool> HasFullChargeBonusProperty { get { return _HasFullChargeBonusProperty; } }
    public virtual bool HasFullChargeBonus
    {
        get { return _HasFullChargeBonusProperty.Value; }
        set { _HasFullChargeBonusProperty.Value = value; }
    }

    /// <summary>
    /// Loaded by WeaponController when Shooting begins; every change passes through
    /// ShotsInBarrelCollectionChanged.
    /// </summary>
    public virtual ModelCollection<ShotViewModel> ShotsInBarrel { get { return _ShotsInBarrelProperty; } }

    /// <summary>
    /// Each command is set in WireCommands and calls the controller method of the same name with
    /// this weapon as sender.
    /// </summary>
    public virtual CommandWithSender<WeaponViewModel> Release { get { return _Release; } set { _Release = value; } }
    public virtual CommandWithSender<WeaponViewModel> Charge { get { return _Charge; } set { _Charge = value; } }
    public virtual CommandWithSender<WeaponViewModel> Cooldown { get { return _Cooldown; } set { _Cooldown = value; } }
    public virtual CommandWithSender<WeaponViewModel> Fire { get { return _Fire; } set { _Fire = value; } }
    public virtual CommandWithSender<WeaponViewModel> AbortCharge { get { return _AbortCharge; } set { _AbortCharge = value; } }
    public virtual CommandWithSender<WeaponViewModel> FullyCharge { get { return _FullyCharge; } set { _FullyCharge = value; } }
    public virtual CommandWithSender<WeaponViewModel> GetReady { get { return _GetReady; } set { _GetReady = value; } }

    public virtual ShipViewModel ParentShip { get { return _ParentShip; } set { _ParentShip = value; } }
    public virtual PurchasableWeaponViewModel ParentPurchasableWeapon { get { return _ParentPurchasableWeapon; } set { _ParentPurchasableWeapon = value; } }

    /// <summary>
    /// The controller must be a WeaponControllerBase; the commands exist before Bind subscribes
    /// them to the state machine.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        var c = controller as WeaponControllerBase;
        Release = new CommandWithSender<WeaponViewModel>(this, c.Release);
        Charge = new CommandWithSender<WeaponViewModel>(this, c.Charge);
        Cooldown = new CommandWithSender<WeaponViewModel>(this, c.Cooldown);
        Fire = new CommandWithSender<WeaponViewModel>(this, c.Fire);
        AbortCharge = new CommandWithSender<WeaponViewModel>(this, c.AbortCharge);
        FullyCharge = new CommandWithSender<WeaponViewModel>(this, c.FullyCharge);
        GetReady = new CommandWithSender<WeaponViewModel>(this, c.GetReady);
    }

    /// <summary>
    /// Only added shots are linked; the barrel is cleared after every volley.
    /// </summary>
    protected override void ShotsInBarrelCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // A removal or reset carries no new items, so it returns before touching any shot.
        if (args.NewItems == null) return;
        // OfType skips entries that are not ShotViewModels, nulls included, so only real shots get
        // a parent.
        foreach (var shot in args.NewItems.OfType<ShotViewModel>())
        {
            shot.ParentWeapon = this;
        }
    }
}

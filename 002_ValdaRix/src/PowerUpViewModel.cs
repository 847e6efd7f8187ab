/*
 * Carries a power-up's runtime state: a state-machine state, a float Capacity, the targeter it
 * affects and a depleted flag derived from Capacity. It also keeps back-references to four
 * possible kinds of parent. Three commands forward to the power-up controller with this view model
 * as sender. Price is looked up in game data under a key derived from the object's ToString text.
 * Write always stores the state name and Capacity, and stores the affected targeter only under
 * deep serialization.
 */
using System.Collections.Generic;
using System;
using Invert.MVVM;
using Invert.Common;

public class PowerUpViewModel : PowerUpViewModelBase
{
    public PowerUpViewModel(PowerUpControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public PowerUpViewModel() : base()
    {
    }

    /// <summary>
    /// The power-up counts as depleted at zero or below. For example, Capacity 0.5 gives false,
    /// while 0 or -1 gives true.
    /// </summary>
    public override bool ComputeIsCapacityDepleated()
    {
        return Capacity <= 0;
    }

    /// <summary>
    /// Write and Read here leave these parent links out. Among the classes shown,
    /// MysteryPowerUpViewModel and PurchasablePowerUpViewModel set two of them when a power-up is
    /// assigned to them.
    /// </summary>
    private GameRootViewModel _ParentGameRoot;
    private PurchasablePowerUpViewModel _ParentPurchasablePowerUp;
    private TargeterViewModel _ParentTargeter;
    private MysteryPowerUpViewModel _ParentMysteryPowerUp;

    /// <summary>
    /// Returns an empty name and description unless a subclass overrides them.
    /// </summary>
    public virtual string DisplayName
    {
        get
        {
            return string.Empty;
        }
        
    }

    public virtual string Description
    {
        get
        {
            return string.Empty;
        }
        
    }

    /// <summary>
    /// Returns true unless a subclass overrides it. MysteryPowerUpViewModel overrides it to return
    /// false.
    /// </summary>
    public virtual bool IsAttatchToCollectingTargeter
    {
        get
        {
            return true;
        }
    }

    public int Price
    {
        get
        {
            // The key is the ToString text with every occurrence of "PowerUp" and "ViewModel"
            // removed. If ToString gives a type name such as SpeedPowerUpViewModel, the key
            // becomes Speed.
            var id = this.ToString().Replace("PowerUp", string.Empty).Replace("ViewModel",string.Empty );
            // A key missing from PowerUpPrices gives a price of 0 instead of failing on the
            // dictionary lookup.
            if (!ThisObvador.Instance.GameData.PowerUpPrices.ContainsKey(id)) return 0;
            return ThisObvador.Instance.GameData.PowerUpPrices[id];
        }
    }
    public virtual PowerUpState PowerUpStateProperty
    {
        get { return _PowerUpStateProperty; }
    }

    public virtual Invert.StateMachine.State PowerUpState
    {
        get { return _PowerUpStateProperty.Value; }
        // This sets the state property's Value directly, whereas Read restores the state by name
        // through SetState.
        set { _PowerUpStateProperty.Value = value; }
    }
    public virtual P<float> CapacityProperty
    {
        get { return _CapacityProperty; }
    }

    public virtual float Capacity
    {
        get { return _CapacityProperty.Value; }
        set { _CapacityProperty.Value = value; }
    }
    public virtual P<TargeterViewModel> AffectedTargeterProperty
    {
        get { return _AffectedTargeterProperty; }
    }

    public virtual TargeterViewModel AffectedTargeter
    {
        get { return _AffectedTargeterProperty.Value; }
        // The setter also points the targeter's ParentPowerUp back at this power-up. Assigning
        // null leaves the old targeter's link in place.
        set { _AffectedTargeterProperty.Value = value;
            if ( value != null ) {
                value.ParentPowerUp = this;
            }
}
    }
    public virtual P<Boolean> IsCapacityDepleatedProperty
    {
        get { return _IsCapacityDepleatedProperty; }
    }

    public virtual Boolean IsCapacityDepleated
    {
        get { return _IsCapacityDepleatedProperty.Value; }
        set { _IsCapacityDepleatedProperty.Value = value; }
    }
    public virtual CommandWithSenderAndArgument<PowerUpViewModel, TargeterViewModel> Activate { get { return _Activate; } set { _Activate = value; } }
    public virtual CommandWithSender<PowerUpViewModel> DeActivate { get { return _DeActivate; } set { _DeActivate = value; } }
    public virtual CommandWithSenderAndArgument<PowerUpViewModel, float> UsePowerUp { get { return _UsePowerUp; } set { _UsePowerUp = value; } }
    public virtual GameRootViewModel ParentGameRoot { get { return _ParentGameRoot; } set { _ParentGameRoot = value; } }
    public virtual PurchasablePowerUpViewModel ParentPurchasablePowerUp { get { return _ParentPurchasablePowerUp; } set { _ParentPurchasablePowerUp = value; } }
    public virtual TargeterViewModel ParentTargeter { get { return _ParentTargeter; } set { _ParentTargeter = value; } }
    public virtual MysteryPowerUpViewModel ParentMysteryPowerUp { get { return _ParentMysteryPowerUp; } set { _ParentMysteryPowerUp = value; } }

    protected override void WireCommands(Controller controller)
    {
        // The controller must be a PowerUpControllerBase. Any other type makes c null, and
        // creating Activate then throws.
        var c = controller as PowerUpControllerBase;
        Activate = new CommandWithSenderAndArgument<PowerUpViewModel, TargeterViewModel>(this, c.Activate);
        DeActivate = new CommandWithSender<PowerUpViewModel>(this, c.DeActivate);
        UsePowerUp = new CommandWithSenderAndArgument<PowerUpViewModel, float>(this, c.UsePowerUp);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        // The state is saved by name, and Read hands that name to SetState, so state names must
        // stay stable for saved data to restore. PowerUpState must be non-null here, or reading
        // .Name throws.
        stream.SerializeString("PowerUpState", this.PowerUpState.Name);
        stream.SerializeFloat("Capacity", Capacity);

        if (stream.DeepSerialize)
        {
            stream.SerializeObject("AffectedTargeter", AffectedTargeter);
        }
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

        _PowerUpStateProperty.SetState(stream.DeserializeString("PowerUpState"));
        Capacity = stream.DeserializeFloat("Capacity");

        if (stream.DeepSerialize)
        {
            // This goes through the setter, so the restored targeter's ParentPowerUp link is
            // rebuilt.
            AffectedTargeter = stream.DeserializeObject<TargeterViewModel>("AffectedTargeter");
        }
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_PowerUpStateProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_CapacityProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_AffectedTargeterProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IsCapacityDepleatedProperty, false, false, false, true));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("Activate", Activate) { ParameterType = typeof(TargeterViewModel) });
            list.Add(new ViewModelCommandInfo("DeActivate", DeActivate) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("UsePowerUp", UsePowerUp) { ParameterType = typeof(float) });
    }


}

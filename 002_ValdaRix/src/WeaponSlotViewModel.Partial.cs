/*
 * View model for one weapon slot, holding reactive Weapon, IsAvailable and Button properties plus
 * plain references to the owning ship customization and ship. Its Select and Buy commands pass the
 * slot to the controller's methods of the same name. Write and Read use the same keys and order,
 * with Weapon only under deep serialization, so they must change together. FillProperties and
 * FillCommands publish the properties and commands as metadata lists.
 */
using System.Collections.Generic;
using uFrame.Extensions;
using uFrame.MVVM;
using uFrame.MVVM.Commands;
using uFrame.MVVM.Serialization;
using UnityEngine;
using System.Linq;



public class WeaponSlotViewModel : WeaponSlotViewModelBase {
    private ShipCustomizationViewModel _ParentShipCustomization;

    public WeaponSlotViewModel(WeaponSlotControllerBase controller, bool initialize = true) : base(controller, initialize){}

    public WeaponSlotViewModel(){}

    public virtual P<WeaponViewModel> WeaponProperty { get { return _WeaponProperty; } }

    public virtual WeaponViewModel Weapon {
        get { return _WeaponProperty.Value; }
        set {
            _WeaponProperty.Value = value;
            // Assigning a weapon also points its ParentWeaponSlot back at this slot; assigning
            // null empties the slot and leaves the old weapon's back-reference unchanged.
            if (value != null) value.ParentWeaponSlot = this;
        }
    }

    public virtual P<bool> IsAvailableProperty { get { return _IsAvailableProperty; } }

    public virtual bool IsAvailable {
        get { return _IsAvailableProperty.Value; }
        set {
            _IsAvailableProperty.Value = value;        
        }
    }

    public virtual P<JoystickButton> ButtonProperty { get { return _ButtonProperty; } }

    public virtual JoystickButton Button {
        get { return _ButtonProperty.Value; }
        set {
            _ButtonProperty.Value = value;        
        }
    }

    public virtual CommandWithSender<WeaponSlotViewModel> Select {
        get { return _Select; }
        set { _Select = value; }
    }

    public virtual CommandWithSender<WeaponSlotViewModel> Buy {
        get { return _Buy; }
        set { _Buy = value; }
    }

    public virtual ShipCustomizationViewModel ParentShipCustomization
    {
      get
      {
        return this._ParentShipCustomization;
      }
      set
      {
        this._ParentShipCustomization = value;
      }
    }

    private ShipViewModel _ParentShip;

    /// <summary>
    /// WeaponSlotController.Buy reads the ship name through this reference, so it must be set
    /// before Buy runs.
    /// </summary>
    public virtual ShipViewModel ParentShip
    {
      get
      {
        return this._ParentShip;
      }
      set
      {
        this._ParentShip = value;
      }
    }

    protected override void WireCommands(Controller controller) {
        // Needs a WeaponSlotControllerBase; each command binds one of its methods and passes this
        // slot as the sender.
        var c = controller as WeaponSlotControllerBase;
        Select = new CommandWithSender<WeaponSlotViewModel>(this, c.Select);
        Buy = new CommandWithSender<WeaponSlotViewModel>(this, c.Buy);
    }

    public override void Write(ISerializerStream stream) {
        base.Write(stream);
        if (stream.DeepSerialize) {
            stream.SerializeObject("Weapon", Weapon);
        }
        stream.SerializeBool("IsAvailable", IsAvailable);
        // Button is stored as its integer enum value and cast back in Read, so renumbering
        // JoystickButton members changes what saved values mean.
        stream.SerializeInt("Button", (int)Button);
    }

    public override void Read(ISerializerStream stream) {
        base.Read(stream);
        if (stream.DeepSerialize) {
            // Without deep serialization Weapon keeps its current value rather than being read.
            Weapon = stream.DeserializeObject<WeaponViewModel>("Weapon");
        }
        IsAvailable = stream.DeserializeBool("IsAvailable");
        Button = (JoystickButton)stream.DeserializeInt("Button");
    }

    /// <summary>
    /// Bindings are already cleared when this method is called
    /// - The model is automatically going to be released back to the pool, cleared of bindings and has Controller set to null
    /// </summary>
    public override void Unbind() {
        base.Unbind();
    }

    /// <summary>
    /// This can be used to reduce reflection calls
    /// </summary>
    protected override void FillProperties(List<ViewModelPropertyInfo> list) {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_WeaponProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IsAvailableProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ButtonProperty, false, false, true, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list) {
        base.FillCommands(list);
        // Both commands use a void parameter type because the slot itself is the only argument.
        list.Add(new ViewModelCommandInfo("Select", Select) {
            ParameterType = typeof(void)
        });
        list.Add(new ViewModelCommandInfo("Buy", Buy) {
            ParameterType = typeof(void)
        });
    }
}

/*
 * Defines a power-up with a fixed display name and description. It reports that it does not attach
 * to the collecting targeter, and it holds a separate power-up in RandomPowerUp. Assigning
 * RandomPowerUp links the held power-up back to this one through ParentMysteryPowerUp. The held
 * object is written and read only when the stream does deep serialization.
 */
using System.Collections.Generic;
using Invert.MVVM;
using Invert.Common;

public class MysteryPowerUpViewModel : MysteryPowerUpViewModelBase
{
    public MysteryPowerUpViewModel(MysteryPowerUpControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public MysteryPowerUpViewModel() : base()
    {
    }

    public override string Description
    {
        get
        {
            return "Spawns a random PowerUp";
        }
    }

    public override bool IsAttatchToCollectingTargeter
    {
        get
        {
            return false;
        }
    }

    public override string DisplayName
    {
        get
        {
            return "Mystery";
        }
    }
    public virtual P<PowerUpViewModel> RandomPowerUpProperty
    {
        get { return _RandomPowerUpProperty; }
    }

    public virtual PowerUpViewModel RandomPowerUp
    {
        get { return _RandomPowerUpProperty.Value; }
        set { _RandomPowerUpProperty.Value = value;
            // Assigning null stores null but leaves the previously held power-up's
            // ParentMysteryPowerUp pointing at this object.
            if ( value != null ) {
                value.ParentMysteryPowerUp = this;
            }
}
    }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);

        // Without deep serialization the reference is neither written here nor read in Read, so
        // RandomPowerUp keeps whatever it held before.
        if (stream.DeepSerialize)
        {
            stream.SerializeObject("RandomPowerUp", RandomPowerUp);
        }
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

        if (stream.DeepSerialize)
        {
            // This goes through the setter, so the restored power-up gets its ParentMysteryPowerUp
            // link set again.
            RandomPowerUp = stream.DeserializeObject<PowerUpViewModel>("RandomPowerUp");
        }
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_RandomPowerUpProperty, true, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }


}

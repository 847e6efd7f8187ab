/*
 * Adds no members of its own to the like item view model: every override simply calls the base
 * implementation, so command wiring, serialization, unbinding and the property and command lists
 * all come unchanged from the base class. Both constructors forward to the base as well.
 */
using System.Collections.Generic;
using Invert.MVVM;
using Invert.Common;

public class LikeItemViewModel : LikeItemViewModelBase
{
    public LikeItemViewModel(LikeItemControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public LikeItemViewModel() : base()
    {
    }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);

    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }


}

/*
 * Exposes an ad flow to views as a state machine property plus a skippable flag, along with five
 * parameterless commands that each pass this view model to the matching controller handler.
 * WireCommands builds the commands from the controller. The base class's Bind then subscribes them
 * to state machine transitions, so running a command both reaches the controller and drives the ad
 * state. Write and Read save the current state by name and the flag by value. FillProperties and
 * FillCommands add the same members to the lists the base class passes in.
 */
using System.Collections.Generic;
using Invert.StateMachine;

public class AdsViewModel : AdsViewModelBase
{

    public AdsViewModel(AdsControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public AdsViewModel()
    {
    }

    /// <summary>
    /// Returns the state machine itself, which is null until Bind creates it. AdState below reads
    /// and writes its current State through Value.
    /// </summary>
    public virtual AdState AdStateProperty
    {
        get
        {
            return _AdStateProperty;
        }
    }

    public virtual State AdState
    {
        get
        {
            return this._AdStateProperty.Value;
        }
        set
        {
            this._AdStateProperty.Value = value;
        }
    }

    public virtual P<bool> IsSkippableProperty
    {
        get
        {
            return _IsSkippableProperty;
        }
    }

    public virtual bool IsSkippable
    {
        get
        {
            return this._IsSkippableProperty.Value;
        }
        set
        {
            this._IsSkippableProperty.Value = value;
        }
    }

    public virtual CommandWithSender<AdsViewModel> LoadAd
    {
        get
        {
            return _LoadAd;
        }
        set
        {
            _LoadAd = value;
        }
    }

    public virtual CommandWithSender<AdsViewModel> ShowAd
    {
        get
        {
            return _ShowAd;
        }
        set
        {
            _ShowAd = value;
        }
    }

    public virtual CommandWithSender<AdsViewModel> SkipAd
    {
        get
        {
            return _SkipAd;
        }
        set
        {
            _SkipAd = value;
        }
    }

    public virtual CommandWithSender<AdsViewModel> CompleteAdWatch
    {
        get
        {
            return _CompleteAdWatch;
        }
        set
        {
            _CompleteAdWatch = value;
        }
    }

    public virtual CommandWithSender<AdsViewModel> GetReadyToShowAd
    {
        get
        {
            return _GetReadyToShowAd;
        }
        set
        {
            _GetReadyToShowAd = value;
        }
    }

    /// <summary>
    /// The controller is cast with as, so a controller that is not an AdsControllerBase gives null
    /// and the first command creation throws. These fields must be set before Bind, because Bind
    /// subscribes to each of them.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        var adsController = controller as AdsControllerBase;
        LoadAd = new CommandWithSender<AdsViewModel>(this, adsController.LoadAd);
        ShowAd = new CommandWithSender<AdsViewModel>(this, adsController.ShowAd);
        SkipAd = new CommandWithSender<AdsViewModel>(this, adsController.SkipAd);
        CompleteAdWatch = new CommandWithSender<AdsViewModel>(this, adsController.CompleteAdWatch);
        GetReadyToShowAd = new CommandWithSender<AdsViewModel>(this, adsController.GetReadyToShowAd);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        // Only the state's Name is stored. Read restores the state by passing that name to
        // SetState.
        stream.SerializeString("AdState", this.AdState.Name);
        stream.SerializeBool("IsSkippable", this.IsSkippable);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        // Needs _AdStateProperty to exist, so Bind must already have run on this instance.
        _AdStateProperty.SetState(stream.DeserializeString("AdState"));
        this.IsSkippable = stream.DeserializeBool("IsSkippable");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // Both properties are registered with all four flags false.
        list.Add(new ViewModelPropertyInfo(_AdStateProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IsSkippableProperty, false, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // Each command is listed by name with ParameterType void, because these commands carry
        // only their sender and no argument.
        list.Add(new ViewModelCommandInfo("LoadAd", LoadAd) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("ShowAd", ShowAd) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("SkipAd", SkipAd) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("CompleteAdWatch", CompleteAdWatch) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("GetReadyToShowAd", GetReadyToShowAd) { ParameterType = typeof(void) });
    }

}

/*
 * Holds the backing fields for the ad view model's properties and commands. On Bind, it creates
 * the ad state machine and the skippable flag and subscribes each command to one state machine
 * transition.
 */
using System;
using Invert.StateMachine;
using UniRx;

[DiagramInfo("uFrameObvador")]
public class AdsViewModelBase : ViewModel
{
    public AdState _AdStateProperty;
    public P<bool> _IsSkippableProperty;
    protected CommandWithSender<AdsViewModel> _LoadAd;
    protected CommandWithSender<AdsViewModel> _ShowAd;
    protected CommandWithSender<AdsViewModel> _SkipAd;
    protected CommandWithSender<AdsViewModel> _CompleteAdWatch;
    protected CommandWithSender<AdsViewModel> _GetReadyToShowAd;
    public AdsViewModelBase(AdsControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public AdsViewModelBase()
    {
    }

    public override void Bind()
    {
        base.Bind();
        this._AdStateProperty = new AdState(this, "AdState");
        this._IsSkippableProperty = new P<bool>(this, "IsSkippable");
        // These Subscribe calls assume WireCommands has already assigned the command fields. After
        // that, each command run fires its transition, with ShowAd mapped to ShowLoadedAd.
        this._LoadAd.Subscribe(this._AdStateProperty.LoadAd);
        this._ShowAd.Subscribe(this._AdStateProperty.ShowLoadedAd);
        this._SkipAd.Subscribe(this._AdStateProperty.SkipAd);
        this._CompleteAdWatch.Subscribe(this._AdStateProperty.CompleteAdWatch);
        this._GetReadyToShowAd.Subscribe(this._AdStateProperty.GetReadyToShowAd);
    }

}

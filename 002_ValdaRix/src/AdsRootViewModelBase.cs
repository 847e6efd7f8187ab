/*
 * Keeps the state of the ads flow in one AdState object and declares five commands that each carry
 * this view model as sender. Bind connects each command to one method of that state, so invoking a
 * command runs the matching ad step.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class AdsRootViewModelBase : ViewModel {    
    public AdState _AdStateProperty;
    
    // Commands
    protected CommandWithSender<AdsRootViewModel> _LoadAd;
    protected CommandWithSender<AdsRootViewModel> _ShowAd;
    protected CommandWithSender<AdsRootViewModel> _SkipAd;
    protected CommandWithSender<AdsRootViewModel> _CompleteAdWatch;
    protected CommandWithSender<AdsRootViewModel> _GetReadyToShowAd;
    public AdsRootViewModelBase(AdsRootControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public AdsRootViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        // The state must exist before the Subscribe calls below. Each of them takes a method group
        // from this instance, and a null instance would throw NullReferenceException. The command
        // fields must already be non-null by this point.
        _AdStateProperty = new AdState(this,"AdState");
        _LoadAd.Subscribe(_AdStateProperty.LoadAd);         
        _ShowAd.Subscribe(_AdStateProperty.ShowLoadedAd);         
        _SkipAd.Subscribe(_AdStateProperty.SkipAd);         
        _CompleteAdWatch.Subscribe(_AdStateProperty.CompleteAdWatch);         
        _GetReadyToShowAd.Subscribe(_AdStateProperty.GetReadyToShowAd);
    }
}

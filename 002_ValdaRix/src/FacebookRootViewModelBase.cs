/*
 * Keeps two integer counters, for sent and accepted invites, as P fields created in Bind. It also
 * declares five sender-only commands for init, login, logout, sending invites and sharing.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class FacebookRootViewModelBase : ViewModel {    
    public P<System.Int32> _SentInvitesProperty;
    public P<System.Int32> _AcceptedInvitesProperty;
    // Commands
    protected CommandWithSender<FacebookRootViewModel> _Init;
    protected CommandWithSender<FacebookRootViewModel> _Login;
    protected CommandWithSender<FacebookRootViewModel> _Logout;
    protected CommandWithSender<FacebookRootViewModel> _SendInvites;
    protected CommandWithSender<FacebookRootViewModel> _Share;
    public FacebookRootViewModelBase(FacebookRootControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public FacebookRootViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        // Both counters are assigned anew on every Bind call, replacing any P instances these
        // fields held before.
        _SentInvitesProperty = new P<System.Int32>(this,"SentInvites");
        _AcceptedInvitesProperty = new P<System.Int32>(this,"AcceptedInvites");
    }
}

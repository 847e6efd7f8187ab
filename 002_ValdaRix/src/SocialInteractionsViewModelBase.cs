/*
 * Holds the social provider in one P field and declares a Share command that passes a string along
 * with the view model as sender.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class SocialInteractionsViewModelBase : ViewModel {    
    public P<SocialProvider> _ProviderProperty;
    // Commands
    protected CommandWithSenderAndArgument<SocialInteractionsViewModel, string> _Share;
    public SocialInteractionsViewModelBase(SocialInteractionsControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public SocialInteractionsViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _ProviderProperty = new P<SocialProvider>(this,"Provider");
    }
}

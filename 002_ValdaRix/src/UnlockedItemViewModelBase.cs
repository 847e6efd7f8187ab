/*
 * Derives from the purchasable item view model with no added fields or commands. Bind only
 * forwards to base.Bind.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class UnlockedItemViewModelBase : PurchasableItemViewModel {    
    public UnlockedItemViewModelBase(UnlockedItemControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public UnlockedItemViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
    }
}

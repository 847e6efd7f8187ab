/*
 * Derives from the purchasable ship view model and adds no fields or commands. Its Bind only
 * forwards to base.Bind.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class CustomizableShipViewModelBase : PurchasableShipViewModel {    
    public CustomizableShipViewModelBase(CustomizableShipControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public CustomizableShipViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
    }
}

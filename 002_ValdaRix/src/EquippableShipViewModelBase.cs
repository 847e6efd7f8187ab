/*
 * Derives from the purchasable ship view model with no added fields or commands. Bind only
 * forwards to base.Bind.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class EquippableShipViewModelBase : PurchasableShipViewModel {    
    public EquippableShipViewModelBase(EquippableShipControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public EquippableShipViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
    }
}

/*
 * Extends the purchasable item view model with one P field holding the ShipViewModel on sale. Bind
 * creates it after base.Bind has returned.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class PurchasableShipViewModelBase : PurchasableItemViewModel {    
    public P<ShipViewModel> _ShipProperty;
    public PurchasableShipViewModelBase(PurchasableShipControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public PurchasableShipViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _ShipProperty = new P<ShipViewModel>(this,"Ship");
    }
}

/*
 * Extends the purchasable consumable view model with one P field holding the PowerUpViewModel on
 * sale. Bind creates it after base.Bind has returned.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class PurchasablePowerUpViewModelBase : PurchasableConsumableViewModel {    
    public P<PowerUpViewModel> _PowerUpProperty;
    public PurchasablePowerUpViewModelBase(PurchasablePowerUpControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public PurchasablePowerUpViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _PowerUpProperty = new P<PowerUpViewModel>(this,"PowerUp");
    }
}

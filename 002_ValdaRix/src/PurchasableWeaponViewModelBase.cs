/*
 * Extends the purchasable item view model with one P field holding the WeaponViewModel on sale.
 * Bind creates it after base.Bind has returned.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class PurchasableWeaponViewModelBase : PurchasableItemViewModel {    
    public P<WeaponViewModel> _WeaponProperty;
    public PurchasableWeaponViewModelBase(PurchasableWeaponControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public PurchasableWeaponViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _WeaponProperty = new P<WeaponViewModel>(this,"Weapon");
    }
}

/*
 * Derives from the purchasable weapon view model with no added fields or commands. Bind only
 * forwards to base.Bind.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class EquippableWeaponViewModelBase : PurchasableWeaponViewModel {    
    public EquippableWeaponViewModelBase(EquippableWeaponControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public EquippableWeaponViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
    }
}

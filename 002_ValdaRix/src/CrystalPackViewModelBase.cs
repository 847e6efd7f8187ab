/*
 * Adds three crystal pack values to the purchasable item view model: a popularity string and two
 * integer P fields, for currency amount and percent free. Bind creates them once base.Bind has
 * returned.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class CrystalPackViewModelBase : PurchasableItemViewModel {    
    public P<string> _PopularityProperty;
    public P<System.Int32> _CurrencyAmountProperty;
    public P<System.Int32> _PercentFreeProperty;
    public CrystalPackViewModelBase(CrystalPackControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public CrystalPackViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        // Each P is built with this view model as owner and a name string equal to the field name
        // without its underscore and Property suffix.
        _PopularityProperty = new P<System.String>(this,"Popularity");
        _CurrencyAmountProperty = new P<System.Int32>(this,"CurrencyAmount");
        _PercentFreeProperty = new P<System.Int32>(this,"PercentFree");
    }
}

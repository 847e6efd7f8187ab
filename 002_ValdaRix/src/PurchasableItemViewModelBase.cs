/*
 * Describes an item the player can buy. Name, description, price and id are strings; purchased and
 * upgradable are flags; level and amount are integers. Bind creates all eight as P fields, and
 * three sender-only commands select, buy and upgrade the item.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class PurchasableItemViewModelBase : ViewModel {    
    public P<string> _ItemNameProperty;
    public P<string> _ItemDescriptionProperty;
    /// <summary>
    /// Price is held as a string, unlike Level and Amount, which are integers.
    /// </summary>
    public P<string> _PriceProperty;
    public P<string> _ItemIdProperty;
    public P<System.Boolean> _IsPurchasedProperty;
    public P<System.Boolean> _IsUpgradableProperty;
    public P<System.Int32> _LevelProperty;
    public P<System.Int32> _AmountProperty;
    // Commands
    protected CommandWithSender<PurchasableItemViewModel> _Select;
    protected CommandWithSender<PurchasableItemViewModel> _Buy;
    protected CommandWithSender<PurchasableItemViewModel> _Upgrade;
    public PurchasableItemViewModelBase(PurchasableItemControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public PurchasableItemViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        // Every field is reassigned on each Bind call, so a reference taken before a later Bind
        // still points at the older instance.
        _ItemNameProperty = new P<System.String>(this,"ItemName");
        _ItemDescriptionProperty = new P<System.String>(this,"ItemDescription");
        _PriceProperty = new P<System.String>(this,"Price");
        _ItemIdProperty = new P<System.String>(this,"ItemId");
        _IsPurchasedProperty = new P<System.Boolean>(this,"IsPurchased");
        _IsUpgradableProperty = new P<System.Boolean>(this,"IsUpgradable");
        _LevelProperty = new P<System.Int32>(this,"Level");
        _AmountProperty = new P<System.Int32>(this,"Amount");
    }
}

/*
 * Holds the shop: a flag to skip the market shop, the current shop stage, and four collections of
 * currency items, ships, weapons and consumables for sale. Bind creates them and hooks each
 * collection's change event to an empty virtual handler. Three commands initialise the store,
 * close it, and set the stage from a ShopStage argument.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class ShopRootViewModelBase : ViewModel {    
    public P<System.Boolean> _SkipMarketShopProperty;
    /// <summary>
    /// The same type that ShipCustomization's OpenShop command passes as its argument.
    /// </summary>
    public P<ShopStage> _ShopStageProperty;
    /// <summary>
    /// Uses the general purchasable item type; CrystalPackViewModelBase derives from
    /// PurchasableItemViewModel and so fits in this list.
    /// </summary>
    public ModelCollection<PurchasableItemViewModel> _CurrencyItemsProperty;
    public ModelCollection<PurchasableShipViewModel> _PurchasableShipsProperty;
    /// <summary>
    /// The collection's name string and its handler repeat this field's spelling, so a rename
    /// should change all three together.
    /// </summary>
    public ModelCollection<PurchasableWeaponViewModel> _PurchasbleWeaponsProperty;
    public ModelCollection<PurchasableConsumableViewModel> _PurchasableConsumablesProperty;
    
    // Commands
    protected CommandWithSender<ShopRootViewModel> _InitStore;
    protected CommandWithSender<ShopRootViewModel> _CloseStore;
    protected CommandWithSenderAndArgument<ShopRootViewModel, ShopStage> _SetShopStage;
    public ShopRootViewModelBase(ShopRootControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public ShopRootViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _SkipMarketShopProperty = new P<System.Boolean>(this,"SkipMarketShop");
        _ShopStageProperty = new P<ShopStage>(this,"ShopStage");
        _CurrencyItemsProperty = new ModelCollection<PurchasableItemViewModel>(this,"CurrencyItems");
        _CurrencyItemsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(CurrencyItemsCollectionChanged);
        _PurchasableShipsProperty = new ModelCollection<PurchasableShipViewModel>(this,"PurchasableShips");
        _PurchasableShipsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PurchasableShipsCollectionChanged);
        _PurchasbleWeaponsProperty = new ModelCollection<PurchasableWeaponViewModel>(this,"PurchasbleWeapons");
        _PurchasbleWeaponsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PurchasbleWeaponsCollectionChanged);
        _PurchasableConsumablesProperty = new ModelCollection<PurchasableConsumableViewModel>(this,"PurchasableConsumables");
        _PurchasableConsumablesProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PurchasableConsumablesCollectionChanged);
    }
    /// <summary>
    /// Four empty hooks, one per collection; a subclass overrides them to react when items are
    /// added or removed.
    /// </summary>
    protected virtual void CurrencyItemsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void PurchasableShipsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void PurchasbleWeaponsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void PurchasableConsumablesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
}

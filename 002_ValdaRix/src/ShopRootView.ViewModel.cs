using UnityEngine;

/// <summary>
/// The base view for the ShopRootView class
/// </summary>
public class ShopRootViewViewBase : ShopRootViewBase
{
    [UFGroup("CurrencyItems")]
    [HideInInspector]
    public Transform _CurrencyItemsContainer;
    [UFGroup("CurrencyItems")]
    [HideInInspector]
    public bool _CurrencyItemsSceneFirst;
    [UFGroup("PurchasableShips")]
    [HideInInspector]
    public Transform _PurchasableShipsContainer;
    [UFGroup("PurchasableShips")]
    [HideInInspector]
    public bool _PurchasableShipsSceneFirst;
    /// <summary>
    /// The misspelt Purchasble group name has to match the toggle group and the model property used
    /// in Bind.
    /// </summary>
    [UFGroup("PurchasbleWeapons")]
    [HideInInspector]
    public Transform _PurchasbleWeaponsContainer;
    [UFGroup("PurchasbleWeapons")]
    [HideInInspector]
    public bool _PurchasbleWeaponsSceneFirst;
    [UFGroup("PurchasableConsumables")]
    [HideInInspector]
    public Transform _PurchasableConsumablesContainer;
    [UFGroup("PurchasableConsumables")]
    [HideInInspector]
    public bool _PurchasableConsumablesSceneFirst;

    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // The controller comes from the shared container, just as in the other root views.
        var controller = GameManager.Container.Resolve<ShopRootController>();
        var model = this.RequestViewModel(controller);
        return model;
    }
    
    /// <summary>
    /// Called when the CurrencyItemsCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreateCurrencyItemsView(PurchasableItemViewModel item)
    {
        // A null return skips this model, and no currency item view is made for it.
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the CurrencyItemsCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void CurrencyItemsAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a CurrencyItemsCollection view row is removed
    /// </summary>
    public virtual void CurrencyItemsRemoved(ViewBase item)
    {
    }
    /// <summary>
    /// Called after the InitStore command is executed
    /// </summary>
    public virtual void InitStoreExecuted()
    {
    }
    /// <summary>
    /// Called after ShopStage has changed
    /// </summary>
    public virtual void ShopStageChanged(ShopStage value)
    {
    }
    /// <summary>
    /// Called when the PurchasableShipsCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreatePurchasableShipsView(PurchasableShipViewModel item)
    {
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the PurchasableShipsCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void PurchasableShipsAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a PurchasableShipsCollection view row is removed
    /// </summary>
    public virtual void PurchasableShipsRemoved(ViewBase item)
    {
    }
    /// <summary>
    /// Called when the PurchasbleWeaponsCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreatePurchasbleWeaponsView(PurchasableWeaponViewModel item)
    {
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the PurchasbleWeaponsCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void PurchasbleWeaponsAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a PurchasbleWeaponsCollection view row is removed
    /// </summary>
    public virtual void PurchasbleWeaponsRemoved(ViewBase item)
    {
    }
    /// <summary>
    /// Called when the PurchasableConsumablesCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreatePurchasableConsumablesView(PurchasableConsumableViewModel item)
    {
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the PurchasableConsumablesCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void PurchasableConsumablesAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a PurchasableConsumablesCollection view row is removed
    /// </summary>
    public virtual void PurchasableConsumablesRemoved(ViewBase item)
    {
    }

    [UFToggleGroup("CurrencyItems")]
    [HideInInspector]
    public bool _BindCurrencyItems = true;
    
    [UFToggleGroup("InitStore")]
    [HideInInspector]
    public bool _BindInitStore = true;
    
    [UFRequireInstanceMethod("ShopStageChanged")]
    [UFToggleGroup("ShopStage")]
    [HideInInspector]
    public bool _BindShopStage = true;
    
    [UFToggleGroup("PurchasableShips")]
    [HideInInspector]
    public bool _BindPurchasableShips = true;
    
    [UFToggleGroup("PurchasbleWeapons")]
    [HideInInspector]
    public bool _BindPurchasbleWeapons = true;
    
    [UFToggleGroup("PurchasableConsumables")]
    [HideInInspector]
    public bool _BindPurchasableConsumables = true;

    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        base.Bind();
        if (this._BindCurrencyItems)
        {
            // Currency items use the base PurchasableItemViewModel, while the other shop lists use
            // more specific model types.
            this.BindToViewCollection<PurchasableItemViewModel>(this.ShopRoot._CurrencyItemsProperty, viewModel => this.CreateCurrencyItemsView(viewModel as PurchasableItemViewModel), this.CurrencyItemsAdded, this.CurrencyItemsRemoved, this._CurrencyItemsContainer,this._CurrencyItemsSceneFirst);
        }
        if (this._BindInitStore)
        {
            // This reacts after InitStore has executed, not to a change in a property value.
            this.BindCommandExecuted(this.ShopRoot.InitStore, this.InitStoreExecuted);
        }
        if (this._BindShopStage)
        {
            this.BindProperty<ShopStage>(this.ShopRoot._ShopStageProperty, this.ShopStageChanged);
        }
        if (this._BindPurchasableShips)
        {
            this.BindToViewCollection<PurchasableShipViewModel>(this.ShopRoot._PurchasableShipsProperty, viewModel => this.CreatePurchasableShipsView(viewModel as PurchasableShipViewModel), this.PurchasableShipsAdded, this.PurchasableShipsRemoved, this._PurchasableShipsContainer,this._PurchasableShipsSceneFirst);
        }
        if (this._BindPurchasbleWeapons)
        {
            // The container, the flag and the model property all keep the Purchasble spelling, so
            // renaming one of them alone breaks this binding.
            this.BindToViewCollection<PurchasableWeaponViewModel>(this.ShopRoot._PurchasbleWeaponsProperty, viewModel => this.CreatePurchasbleWeaponsView(viewModel as PurchasableWeaponViewModel), this.PurchasbleWeaponsAdded, this.PurchasbleWeaponsRemoved, this._PurchasbleWeaponsContainer,this._PurchasbleWeaponsSceneFirst);
        }
        if (this._BindPurchasableConsumables)
        {
            this.BindToViewCollection<PurchasableConsumableViewModel>(this.ShopRoot._PurchasableConsumablesProperty, viewModel => this.CreatePurchasableConsumablesView(viewModel as PurchasableConsumableViewModel), this.PurchasableConsumablesAdded, this.PurchasableConsumablesRemoved, this._PurchasableConsumablesContainer,this._PurchasableConsumablesSceneFirst);
        }
    }
}

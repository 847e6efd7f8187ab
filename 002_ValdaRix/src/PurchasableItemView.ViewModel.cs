using UnityEngine;

/// <summary>
/// The base view for the PurchasableItemView class
/// </summary>
public class PurchasableItemViewViewBase : PurchasableItemViewBase
{
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // The item model is requested through PurchasableItemController, and subclasses replace
        // this with their own controller.
        var controller = GameManager.Container.Resolve<PurchasableItemController>();
        var model = this.RequestViewModel(controller);
        return model;
    }

    /// <summary>
    /// Called after ItemName has changed
    /// </summary>
    public virtual void ItemNameChanged(string value)
    {
    }

    /// <summary>
    /// Called after Price has changed
    /// </summary>
    public virtual void PriceChanged(string value)
    {
    }

    /// <summary>
    /// Called after IsPurchased has changed
    /// </summary>
    public virtual void IsPurchasedChanged(bool value)
    {
    }

    /// <summary>
    /// Called after IsUpgradable has changed
    /// </summary>
    public virtual void IsUpgradableChanged(bool value)
    {
    }

    /// <summary>
    /// Called after Level has changed
    /// </summary>
    public virtual void LevelChanged(int value)
    {
    }

    /// <summary>
    /// Called after Amount has changed
    /// </summary>
    public virtual void AmountChanged(int value)
    {
    }

    /// <summary>
    /// Called after ItemDescription has changed
    /// </summary>
    public virtual void ItemDescriptionChanged(string value)
    {
    }

    /// <summary>
    /// Unlike the other toggles here, this one lists the toggle group first; the attribute order
    /// does not change the binding.
    /// </summary>
    [UFToggleGroup("ItemName")]
    [UFRequireInstanceMethod("ItemNameChanged")]
    [HideInInspector]
    public bool _BindItemName = true;
    
    [UFRequireInstanceMethod("PriceChanged")]
    [UFToggleGroup("Price")]
    [HideInInspector]
    public bool _BindPrice = true;
    
    [UFRequireInstanceMethod("IsPurchasedChanged")]
    [UFToggleGroup("IsPurchased")]
    [HideInInspector]
    public bool _BindIsPurchased = true;
    
    [UFRequireInstanceMethod("IsUpgradableChanged")]
    [UFToggleGroup("IsUpgradable")]
    [HideInInspector]
    public bool _BindIsUpgradable = true;
    
    [UFRequireInstanceMethod("LevelChanged")]
    [UFToggleGroup("Level")]
    [HideInInspector]
    public bool _BindLevel = true;
    
    [UFRequireInstanceMethod("AmountChanged")]
    [UFToggleGroup("Amount")]
    [HideInInspector]
    public bool _BindAmount = true;
    
    [UFRequireInstanceMethod("ItemDescriptionChanged")]
    [UFToggleGroup("ItemDescription")]
    [HideInInspector]
    public bool _BindItemDescription = true;

    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        base.Bind();
        if (this._BindItemName)
        {
            this.BindProperty<string>(this.PurchasableItem._ItemNameProperty, this.ItemNameChanged);
        }
        if (this._BindPrice)
        {
            // Price is bound as a string, so any number formatting happens in the model and not in
            // this view.
            this.BindProperty<string>(this.PurchasableItem._PriceProperty, this.PriceChanged);
        }
        if (this._BindIsPurchased)
        {
            this.BindProperty<bool>(this.PurchasableItem._IsPurchasedProperty, this.IsPurchasedChanged);
        }
        if (this._BindIsUpgradable)
        {
            this.BindProperty<bool>(this.PurchasableItem._IsUpgradableProperty, this.IsUpgradableChanged);
        }
        if (this._BindLevel)
        {
            // Level and Amount are raw ints that reach their hooks without range checks.
            this.BindProperty<int>(this.PurchasableItem._LevelProperty, this.LevelChanged);
        }
        if (this._BindAmount)
        {
            this.BindProperty<int>(this.PurchasableItem._AmountProperty, this.AmountChanged);
        }
        if (this._BindItemDescription)
        {
            this.BindProperty<string>(this.PurchasableItem._ItemDescriptionProperty, this.ItemDescriptionChanged);
        }
    }
}

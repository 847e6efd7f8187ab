/*
 * Base view for purchasable items. Its hidden inspector fields hold starting values that
 * InitializeViewModel copies into the PurchasableItemViewModel requested from the container's
 * PurchasableItemController. The Execute methods forward Select, Buy and Upgrade to that view
 * model's commands through ExecuteCommand. Derived views such as PurchasableShipViewBase override
 * ViewModelType and CreateModel, and they call base.InitializeViewModel before setting their own
 * fields, so these eight values are always in place first.
 */
using System;
using UnityEngine;
using System.Linq;
[DiagramInfo("uFrameObvador")]
public abstract class PurchasableItemViewBase : ViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public string _ItemName;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _ItemDescription;

    /// <summary>
    /// Price is kept as a string and passed to the view model unchanged, with no numeric parsing
    /// here.
    /// </summary>
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public string _Price;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _ItemId;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _IsPurchased = default(System.Boolean);

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsUpgradable = default(System.Boolean);

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Level = default(System.Int32);

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Amount = default(System.Int32);

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PurchasableItemViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PurchasableItemViewModel
    /// </summary>
    public PurchasableItemViewModel PurchasableItem
    {
        // This is a direct cast, so reading the property throws if ViewModelObject holds a
        // different model type; the setter stores the value without checking it.
        get { return (PurchasableItemViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PurchasableItemController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // A view model of the wrong type throws here rather than being skipped, which makes the
        // cast a precondition of initialization.
        var model = (PurchasableItemViewModel) viewModel;
        
        model.ItemName = _ItemName;
        
        model.ItemDescription = _ItemDescription;
        
        model.Price = _Price;
        
        model.ItemId = _ItemId;
        
        model.IsPurchased = _IsPurchased;
        
        model.IsUpgradable = _IsUpgradable;
        
        model.Level = _Level;
        
        model.Amount = _Amount;
    }
    
    /// <summary>
    /// Executes the viewmodels Select command
    /// </summary>
    public virtual void ExecuteSelect()
    {
        ExecuteCommand(PurchasableItem.Select);
    }
    
    /// <summary>
    /// Executes the viewmodels Buy command
    /// </summary>
    public virtual void ExecuteBuy()
    {
        // Buy and Upgrade take no argument here; the command on the bound view model decides what
        // each one does.
        ExecuteCommand(PurchasableItem.Buy);
    }
    
    /// <summary>
    /// Executes the viewmodels Upgrade command
    /// </summary>
    public virtual void ExecuteUpgrade()
    {
        ExecuteCommand(PurchasableItem.Upgrade);
    }
}

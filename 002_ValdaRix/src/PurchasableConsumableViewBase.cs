using System;
using UnityEngine;
/// <summary>
/// Intermediate base shared by power-up and turret offers.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class PurchasableConsumableViewBase : PurchasableItemViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PurchasableConsumableViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PurchasableConsumableViewModel
    /// </summary>
    public PurchasableConsumableViewModel PurchasableConsumable
    {
        get { return (PurchasableConsumableViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PurchasableConsumableController>());
    }
    
    /// <summary>
    /// Adds nothing, but keeps the chain so subclasses inherit item copying.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

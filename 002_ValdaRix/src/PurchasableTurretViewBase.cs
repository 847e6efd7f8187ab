using System;
using UnityEngine;
/// <summary>
/// Turret offer built on the consumable base, with no turret link.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class PurchasableTurretViewBase : PurchasableConsumableViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PurchasableTurretViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PurchasableTurretViewModel
    /// </summary>
    public PurchasableTurretViewModel PurchasableTurret
    {
        get { return (PurchasableTurretViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PurchasableTurretController>());
    }
    
    /// <summary>
    /// Only the consumable and item fields are copied.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

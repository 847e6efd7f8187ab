using System;
using UnityEngine;
/// <summary>
/// Adds no fields. It changes only the model type and controller.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class EquippableTurretViewBase : PurchasableTurretViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(EquippableTurretViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to EquippableTurretViewModel
    /// </summary>
    public EquippableTurretViewModel EquippableTurret
    {
        get { return (EquippableTurretViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<EquippableTurretController>());
    }
    
    /// <summary>
    /// Fields come from the turret, consumable and item bases.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

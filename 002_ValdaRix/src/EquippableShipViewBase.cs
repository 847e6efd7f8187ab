using System;
using UnityEngine;
/// <summary>
/// Adds no fields. It changes only the model type and controller.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class EquippableShipViewBase : PurchasableShipViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(EquippableShipViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to EquippableShipViewModel
    /// </summary>
    public EquippableShipViewModel EquippableShip
    {
        get { return (EquippableShipViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<EquippableShipController>());
    }
    
    /// <summary>
    /// Ship link and item fields come from the base chain.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

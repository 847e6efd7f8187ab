using System;
using UnityEngine;
/// <summary>
/// Adds no fields. It changes only the view-model type and the controller it resolves.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class CustomizableShipViewBase : PurchasableShipViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(CustomizableShipViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to CustomizableShipViewModel
    /// </summary>
    public CustomizableShipViewModel CustomizableShip
    {
        get { return (CustomizableShipViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<CustomizableShipController>());
    }
    
    /// <summary>
    /// All fields come from the ship and item bases.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

/*
 * Extends the purchasable item view so that its view model also refers to a ship taken from
 * another view assigned in the inspector. The item fields are set by base initialization first.
 */
using System;
using UnityEngine;
[DiagramInfo("uFrameObvador")]
public abstract class PurchasableShipViewBase : PurchasableItemViewBase
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Ship;

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PurchasableShipViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PurchasableShipViewModel
    /// </summary>
    public PurchasableShipViewModel PurchasableShip
    {
        get { return (PurchasableShipViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PurchasableShipController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var model = (PurchasableShipViewModel) viewModel;
        // The model is set only when the linked view currently holds a ShipViewModel; an unset
        // _Ship or a view with any other model type results in null.
        model.Ship = _Ship != null ? _Ship.ViewModelObject as ShipViewModel : null;
    }
}

using UnityEngine;

/// <summary>
/// The base view for the PurchasableShipView class
/// </summary>
public class PurchasableShipViewViewBase : PurchasableItemView
    {
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Ship;
    
    public PurchasableShipViewModel PurchasableShip {
        get {
            // This is a direct cast, so a ViewModelObject of any other type throws
            // InvalidCastException and is not returned as null.
            return (PurchasableShipViewModel)this.ViewModelObject;
        }
        set {
            this.ViewModelObject = value;
        }
    }
    
    public override System.Type ViewModelType {
        get {
            return typeof(PurchasableShipViewModel);
        }
    }
    
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        var controller = GameManager.Container.Resolve<PurchasableShipController>();
        var model = this.RequestViewModel(controller);
        return model;
    }
    
    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        base.Bind();
    }
    
    /// <summary>
    /// Initializes the view with the ViewModel
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var Model = (PurchasableShipViewModel)viewModel;
        // Without a linked _Ship view the Ship is set to null. A linked view whose model is not a
        // ShipViewModel also yields null, because of the as cast.
        Model.Ship = (this._Ship == null ? ((ShipViewModel)null) : (this._Ship.ViewModelObject as ShipViewModel));
    }
}

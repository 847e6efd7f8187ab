using UnityEngine;

/// <summary>
/// The base view for the PurchasableWeaponView class
/// </summary>
public class PurchasableWeaponViewViewBase : PurchasableItemView
    {
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Weapon;
    
    public PurchasableWeaponViewModel PurchasableWeapon {
        get {
            // This is a direct cast, so a ViewModelObject that is not a PurchasableWeaponViewModel
            // throws InvalidCastException.
            return (PurchasableWeaponViewModel)this.ViewModelObject;
        }
        set {
            this.ViewModelObject = value;
        }
    }
    
    public override System.Type ViewModelType {
        get {
            return typeof(PurchasableWeaponViewModel);
        }
    }
    
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        var controller = GameManager.Container.Resolve<PurchasableWeaponController>();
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
        var Model = (PurchasableWeaponViewModel)viewModel;
        // The Weapon is null when _Weapon is unset or its model is not a WeaponViewModel. This
        // overwrites any Weapon the model held before.
        Model.Weapon = (this._Weapon == null ? ((WeaponViewModel)null) : (this._Weapon.ViewModelObject as WeaponViewModel));
    }
}

/*
 * Extends the purchasable item view so that its view model also refers to a weapon drawn from
 * another view assigned in the inspector. The shared item fields are initialized by the base
 * first.
 */
using System;
using UnityEngine;
[DiagramInfo("uFrameObvador")]
public abstract class PurchasableWeaponViewBase : PurchasableItemViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _Weapon;

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PurchasableWeaponViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PurchasableWeaponViewModel
    /// </summary>
    public PurchasableWeaponViewModel PurchasableWeapon
    {
        get { return (PurchasableWeaponViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PurchasableWeaponController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var model = (PurchasableWeaponViewModel) viewModel;
        // This yields the linked view's model only when it is a WeaponViewModel; a missing _Weapon
        // or a view with a different model type leaves Weapon null.
        model.Weapon = _Weapon != null ? _Weapon.ViewModelObject as WeaponViewModel : null;
    }
}

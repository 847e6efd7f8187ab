using System;
using UnityEngine;
/// <summary>
/// Adds no fields of its own. Only the model type and controller change.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class EquippableWeaponViewBase : PurchasableWeaponViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(EquippableWeaponViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to EquippableWeaponViewModel
    /// </summary>
    public EquippableWeaponViewModel EquippableWeapon
    {
        get { return (EquippableWeaponViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<EquippableWeaponController>());
    }
    
    /// <summary>
    /// Only the inherited weapon and item fields are copied.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

using System;
using UnityEngine;
/// <summary>
/// Adds no fields. It changes only the model type and controller.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class EquippablePowerUpViewBase : PurchasablePowerUpViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(EquippablePowerUpViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to EquippablePowerUpViewModel
    /// </summary>
    public EquippablePowerUpViewModel EquippablePowerUp
    {
        get { return (EquippablePowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<EquippablePowerUpController>());
    }
    
    /// <summary>
    /// The power-up link and item fields come from the base chain.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

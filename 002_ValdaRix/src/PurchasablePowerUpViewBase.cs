/*
 * Extends the consumable item view so that its view model also refers to a power-up taken from
 * another view assigned in the inspector. Base initialization runs first, and the link is set
 * after it.
 */
using System;
using UnityEngine;
[DiagramInfo("uFrameObvador")]
public abstract class PurchasablePowerUpViewBase : PurchasableConsumableViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _PowerUp;

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PurchasablePowerUpViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PurchasablePowerUpViewModel
    /// </summary>
    public PurchasablePowerUpViewModel PurchasablePowerUp
    {
        get { return (PurchasablePowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PurchasablePowerUpController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var model = (PurchasablePowerUpViewModel) viewModel;
        // The link is set only when the assigned view currently holds a PowerUpViewModel; an
        // unassigned field or a view with another model type gives null.
        model.PowerUp = _PowerUp != null ? _PowerUp.ViewModelObject as PowerUpViewModel : null;
    }
}

using UnityEngine;

/// <summary>
/// The base view for the PurchasablePowerUpView class
/// </summary>
public class PurchasablePowerUpViewViewBase : PurchasableItemView
    {
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _PowerUp;
    
    public PurchasablePowerUpViewModel PurchasablePowerUp {
        get {
            // This is a direct cast, so a ViewModelObject that is not a
            // PurchasablePowerUpViewModel throws InvalidCastException.
            return (PurchasablePowerUpViewModel)this.ViewModelObject;
        }
        set {
            this.ViewModelObject = value;
        }
    }
    
    public override System.Type ViewModelType {
        get {
            return typeof(PurchasablePowerUpViewModel);
        }
    }
    
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        var controller = GameManager.Container.Resolve<PurchasablePowerUpController>();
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
        var Model = (PurchasablePowerUpViewModel)viewModel;
        // The PowerUp is null when _PowerUp is unset or its model is not a PowerUpViewModel. The
        // value is set after the base initialization has run.
        Model.PowerUp = (this._PowerUp == null ? ((PowerUpViewModel)null) : (this._PowerUp.ViewModelObject as PowerUpViewModel));
    }
}

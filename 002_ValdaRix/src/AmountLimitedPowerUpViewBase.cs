using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class AmountLimitedPowerUpViewBase : PowerUpViewBase {

    /// <summary>
    /// Amount-limited view. The view model type it reports must agree with the typed accessor
    /// below.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(AmountLimitedPowerUpViewModel);
        }
    }
    public AmountLimitedPowerUpViewModel AmountLimitedPowerUp
    {
        get { return (AmountLimitedPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// Asks the amount-limited controller for the model instance.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<AmountLimitedPowerUpController>());
    }

    /// <summary>
    /// This is used to initialize a view model when its requested... basically this is a constructor for the viewmodel
    /// </summary>
    /// <param name="viewModel"></param>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

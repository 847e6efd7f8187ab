using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class HealthPowerUpViewBase : PowerUpViewBase {

    /// <summary>
    /// Health view base, derived directly from PowerUpViewBase.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(HealthPowerUpViewModel);
        }
    }
    public HealthPowerUpViewModel HealthPowerUp
    {
        get { return (HealthPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The model comes from HealthPowerUpController.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<HealthPowerUpController>());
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

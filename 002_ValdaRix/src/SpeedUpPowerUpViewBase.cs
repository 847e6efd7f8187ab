using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class SpeedUpPowerUpViewBase : TimeLimitedPowerUpViewBase {

    /// <summary>
    /// Speed-up view base, built on the time-limited chain.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(SpeedUpPowerUpViewModel);
        }
    }
    public SpeedUpPowerUpViewModel SpeedUpPowerUp
    {
        get { return (SpeedUpPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The model comes from SpeedUpPowerUpController.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<SpeedUpPowerUpController>());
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

using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class DoubleBarrelPowerUpViewBase : TimeLimitedPowerUpViewBase {

    /// <summary>
    /// Double barrel view base, built on the time-limited chain.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(DoubleBarrelPowerUpViewModel);
        }
    }
    public DoubleBarrelPowerUpViewModel DoubleBarrelPowerUp
    {
        get { return (DoubleBarrelPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The model comes from DoubleBarrelPowerUpController.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<DoubleBarrelPowerUpController>());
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

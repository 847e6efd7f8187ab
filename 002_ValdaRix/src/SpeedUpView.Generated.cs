/*
 * Abstract view base for the SpeedUp power-up, built on the time-limited power-up view. It
 * declares SpeedUpViewModel as its model type and exposes the bound model as SpeedUp. It requests
 * new models from the container's SpeedUpController.
 */
using System;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract class SpeedUpViewBase : TimeLimitedPowerUpViewBase {

    /// <summary>
    /// Override the View Model Type so it can be created in the Diagram
    /// </summary>
    public override System.Type ViewModelType {
        get { return typeof(SpeedUpViewModel); }
    }

    public SpeedUpViewModel SpeedUp {
        get {
            // The cast throws if a different view-model type is bound.
            return (SpeedUpViewModel)ViewModelObject;
        }
        set {
            ViewModelObject = value;

        }
    }

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<SpeedUpController>(null, false));
    }
    protected override void InitializeViewModel(uFrame.MVVM.ViewModel viewModel) {
        base.InitializeViewModel(viewModel);
    }
}

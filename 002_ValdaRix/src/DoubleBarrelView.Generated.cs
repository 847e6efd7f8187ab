/*
 * Abstract view base for the DoubleBarrel power-up, built on the time-limited power-up view. It
 * declares DoubleBarrelViewModel as its model type and exposes the bound model as DoubleBarrel. It
 * requests new models from the container's DoubleBarrelController.
 */
using System;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract class DoubleBarrelViewBase : TimeLimitedPowerUpViewBase {

    /// <summary>
    /// Override the View Model Type so it can be created in the Diagram
    /// </summary>
    public override System.Type ViewModelType {
        get { return typeof(DoubleBarrelViewModel); }
    }

    public DoubleBarrelViewModel DoubleBarrel {
        get {
            // The cast throws if a different view-model type is bound.
            return (DoubleBarrelViewModel)ViewModelObject;
        }
        set {
            ViewModelObject = value;

        }
    }

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<DoubleBarrelController>(null, false));
    }
    protected override void InitializeViewModel(uFrame.MVVM.ViewModel viewModel) {
        base.InitializeViewModel(viewModel);
    }
}

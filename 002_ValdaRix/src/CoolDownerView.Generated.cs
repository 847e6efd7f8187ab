/*
 * Abstract view base for the CoolDowner power-up, built on the time-limited power-up view. It
 * declares CoolDownerViewModel as its model type and exposes the bound model as CoolDowner. It
 * requests new models from the container's CoolDownerController.
 */
using System;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract class CoolDownerViewBase : TimeLimitedPowerUpViewBase {

    /// <summary>
    /// Override the View Model Type so it can be created in the Diagram
    /// </summary>
    public override System.Type ViewModelType {
        get { return typeof(CoolDownerViewModel); }
    }

    public CoolDownerViewModel CoolDowner {
        get {
            // The cast throws if a different view-model type is bound.
            return (CoolDownerViewModel)ViewModelObject;
        }
        set {
            ViewModelObject = value;

        }
    }

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<CoolDownerController>(null, false));
    }
    protected override void InitializeViewModel(uFrame.MVVM.ViewModel viewModel) {
        base.InitializeViewModel(viewModel);
    }
}

using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class TimeLimitedPowerUpViewBase : PowerUpViewBase {

    /// <summary>
    /// Each ViewBase level overrides ViewModelType and CreateModel so they match its controller. A
    /// mismatch makes the typed accessor cast throw.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(TimeLimitedPowerUpViewModel);
        }
    }
    public TimeLimitedPowerUpViewModel TimeLimitedPowerUp
    {
        get { return (TimeLimitedPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// Resolves the time-limited controller, so Create produces the view model type that the
    /// controller defines.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<TimeLimitedPowerUpController>());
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

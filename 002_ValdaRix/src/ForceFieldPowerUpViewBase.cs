using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class ForceFieldPowerUpViewBase : TimeLimitedPowerUpViewBase {

    /// <summary>
    /// Force field view base. It is built on the time-limited view chain.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(ForceFieldPowerUpViewModel);
        }
    }
    public ForceFieldPowerUpViewModel ForceFieldPowerUp
    {
        get { return (ForceFieldPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The model comes from ForceFieldPowerUpController, resolved from the container.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<ForceFieldPowerUpController>());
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

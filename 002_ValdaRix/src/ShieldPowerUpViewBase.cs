using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class ShieldPowerUpViewBase : AmountLimitedPowerUpViewBase {

    /// <summary>
    /// Shield view base. It is built on the amount-limited chain, matching its controller
    /// hierarchy.
    /// </summary>
    public override Type ViewModelType {
        get {
            return typeof(ShieldPowerUpViewModel);
        }
    }
    public ShieldPowerUpViewModel ShieldPowerUp
    {
        get { return (ShieldPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The model comes from ShieldPowerUpController.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<ShieldPowerUpController>());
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

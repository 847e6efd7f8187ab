/*
 * Unity view for a power-up that copies inspector values into its view model and turns method
 * calls into commands on that model. CreateModel requests the model from the resolved
 * PowerUpController, and InitializeViewModel copies the capacity and the targeter view's model.
 * The Execute methods send Activate, DeActivate and UsePowerUp through ExecuteCommand.
 */
using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class PowerUpViewBase : ViewBase {

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public float _Capacity;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _AffectedTargeter;

    public override Type ViewModelType {
        get {
            return typeof(PowerUpViewModel);
        }
    }
    public PowerUpViewModel PowerUp
    {
        // Throws InvalidCastException if the bound model is not a PowerUpViewModel.
        get { return (PowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<PowerUpController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (PowerUpViewModel)viewModel;
        model.Capacity = _Capacity;
        // Becomes null when no targeter view is assigned, or when that view's model is not a
        // TargeterViewModel.
        model.AffectedTargeter = _AffectedTargeter != null ? _AffectedTargeter.ViewModelObject as TargeterViewModel : null; ;
    }

    public virtual void ExecuteActivate(TargeterViewModel targeter)
    {
        this.ExecuteCommand<TargeterViewModel>(PowerUp.Activate,targeter);

    }

    public virtual void ExecuteDeActivate()
    {
        this.ExecuteCommand(PowerUp.DeActivate);

    }

    public virtual void ExecuteUsePowerUp(float arg)
    {
        this.ExecuteCommand<float>(PowerUp.UsePowerUp,arg);

    }
}

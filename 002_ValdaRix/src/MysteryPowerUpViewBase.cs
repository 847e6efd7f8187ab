/*
 * Unity view for a mystery power-up that gets its view model from the resolved
 * MysteryPowerUpController. It fills that model from inspector fields: the inherited capacity and
 * targeter first, then a random power-up taken from another view's model.
 */
using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract partial class MysteryPowerUpViewBase : PowerUpViewBase {

    /// <summary>
    /// Another view whose bound model, if it is a PowerUpViewModel, becomes the model's
    /// RandomPowerUp.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _RandomPowerUp;

    public override Type ViewModelType {
        get {
            return typeof(MysteryPowerUpViewModel);
        }
    }
    public MysteryPowerUpViewModel MysteryPowerUp
    {
        get { return (MysteryPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<MysteryPowerUpController>());
    }

    /// <summary>
    /// This is used to initialize a view model when its requested... basically this is a constructor for the viewmodel
    /// </summary>
    /// <param name="viewModel"></param>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var model = (MysteryPowerUpViewModel)viewModel;
        // Gives null when the field is unset, or when the other view's model is not a
        // PowerUpViewModel, because "as" yields null instead of throwing.
        model.RandomPowerUp = _RandomPowerUp != null ? _RandomPowerUp.ViewModelObject as PowerUpViewModel : null; ;
    }
}

using System;
using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Force field view built on PowerUpView. It reinterprets the model as a
/// ForceFieldPowerUpViewModel.
/// </summary>
public class ForceFieldViewViewBase : PowerUpView 
{
    public ForceFieldPowerUpViewModel ForceFieldPowerUp
    {
        get { return (ForceFieldPowerUpViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    public override Type ViewModelType {
        get {
            return typeof(ForceFieldPowerUpViewModel);
        }
    }

    /// <summary>
    /// This is used by uFrame to load the views on a Slot, it only apply when a display instance occurs for a specific view model instance.
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // Uses the force field controller so that the model type matches the typed accessor.
        return this.RequestViewModel(GameManager.Container.Resolve<ForceFieldPowerUpController>());
    }

    /// <summary>
    /// This method will be called automatically by uFrame, not only when the view is created but also when the view model is changed.
    /// </summary>
    public override void Bind()
    {
        // Be sure to call the base method first.
        base.Bind();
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

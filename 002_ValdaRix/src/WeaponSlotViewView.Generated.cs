/*
 * Abstract slot view base that holds inspector values for the slot's Weapon, IsAvailable and
 * Button. When it must create its own model it asks the container's WeaponSlotController.
 * InitializeViewModel copies those inspector values into the new model. ExecuteSelect and
 * ExecuteBuy run the current model's commands, which reach the controller's Select and Buy.
 */
using System;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DiagramInfo("uFrameObvador")]
public abstract class WeaponSlotViewBase : ViewBase {
    
    [HideInInspector][UFGroup("View Model Properties")]
    public ViewBase _Weapon;
    
    [UFGroup("View Model Properties")][HideInInspector]
    public bool _IsAvailable;
    
    [HideInInspector][UFGroup("View Model Properties")]
    public JoystickButton _Button;

    /// <summary>
    /// Override the View Model Type so it can be created in the Diagram
    /// </summary>
    public override System.Type ViewModelType {
        get { return typeof(WeaponSlotViewModel); }
    }

    public WeaponSlotViewModel WeaponSlot {
        get {
            return (WeaponSlotViewModel)ViewModelObject;
        }
        set {
            ViewModelObject = value;

        }
    }

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<WeaponSlotController>(null, false));
    }
    protected override void InitializeViewModel(uFrame.MVVM.ViewModel viewModel) {
        var concreteViewModel = (WeaponSlotViewModel) viewModel;

        // A missing Weapon view, or one whose model is not a WeaponViewModel, leaves the slot
        // empty.
        concreteViewModel.Weapon = _Weapon != null ? _Weapon.ViewModelObject as WeaponViewModel : null;
        concreteViewModel.IsAvailable = _IsAvailable;
        concreteViewModel.Button = _Button;
    }
    
    public virtual void ExecuteSelect()
    {
        ExecuteCommand(WeaponSlot.Select);
    }
    public virtual void ExecuteBuy()
    {
        ExecuteCommand(WeaponSlot.Buy);
    }
}

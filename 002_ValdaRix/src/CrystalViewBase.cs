/*
 * Abstract view base for a collectible crystal, bound to a CrystalViewModel obtained through the
 * CrystalController in GameManager.Container. InitializeViewModel copies the hidden base amount
 * and combo bonus onto the model. ExecuteCollect sends the model's Collect command through
 * ExecuteCommand.
 */
using System;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;


[DiagramInfo("uFrameObvador")]
public abstract class CrystalViewBase : ViewBase{
    
    #region  Constructors

    protected CrystalViewBase() {
    }

    #endregion

    #region  Public Properties

    [UFGroup("View Model Properties")][UnityEngine.HideInInspector]
    public int _BaseAmount;

    [UFGroup("View Model Properties")][UnityEngine.HideInInspector]
    public int _ComboBonus;

    public override System.Type ViewModelType {
        get {
            return typeof(CrystalViewModel);
        }
    }

    /// <summary>
    /// Typed wrapper over ViewModelObject. The getter casts, so any other model type throws
    /// InvalidCastException.
    /// </summary>
    public CrystalViewModel Crystal {
        get {
            return ((CrystalViewModel)(ViewModelObject));
        }
        set {
            ViewModelObject = value;
        }
    }

    #endregion

    #region  Create And Init

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<CrystalController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel) {
        var castedViewModel = ((CrystalViewModel)(viewModel));
        castedViewModel.BaseAmount = _BaseAmount;
        castedViewModel.ComboBonus = _ComboBonus;

    }	

    #endregion

    #region  Methods

    /// <summary>
    /// Crystal is read from ViewModelObject, so the Collect command comes from whichever model is
    /// currently bound.
    /// </summary>
    public virtual void ExecuteCollect() {
        ExecuteCommand(Crystal.Collect);
    }

    #endregion
}

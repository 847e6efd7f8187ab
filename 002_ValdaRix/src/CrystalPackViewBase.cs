/*
 * Abstract view base for a crystal pack sold as a purchasable item. CreateModel asks the
 * CrystalPackController resolved from GameManager.Container for a CrystalPackViewModel.
 * InitializeViewModel then fills that model from three inspector-hidden fields.
 */
using System;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;

[DiagramInfo("uFrameObvador")]
public abstract class CrystalPackViewBase  : PurchasableItemViewBase{
    
    #region  Constructors

    protected CrystalPackViewBase() {
    }

    #endregion

    #region  Public Properties

    [UFGroup("View Model Properties")][UnityEngine.HideInInspector]
    public string _Popularity;

    [UFGroup("View Model Properties")][UnityEngine.HideInInspector]
    public int _CurrencyAmount;

    [UFGroup("View Model Properties")][UnityEngine.HideInInspector]
    public int _PercentFree;

    public override System.Type ViewModelType {
        get {
            return typeof(CrystalPackViewModel);
        }
    }

    /// <summary>
    /// Typed wrapper over ViewModelObject. The getter casts, so a bound model of any other type
    /// throws InvalidCastException.
    /// </summary>
    public CrystalPackViewModel CrystalPack {
        get {
            return ((CrystalPackViewModel)(ViewModelObject));
        }
        set {
            ViewModelObject = value;
        }
    }

    #endregion

    #region  Create And Init

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<CrystalPackController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel) {
        // The purchasable-item initialization runs first. The popularity, currency amount and
        // percent free values are then written onto the same model object.
        base.InitializeViewModel(viewModel);
        var castedViewModel = ((CrystalPackViewModel)(viewModel));
        castedViewModel.Popularity = _Popularity;
        castedViewModel.CurrencyAmount = _CurrencyAmount;
        castedViewModel.PercentFree = _PercentFree;

    }	

    #endregion

}

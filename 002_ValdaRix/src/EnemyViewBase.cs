/*
 * Abstract view base for an enemy that extends the targeter view. It requests an EnemyViewModel
 * from the EnemyController resolved through GameManager.Container and seeds the model with the
 * inspector-hidden boss flag.
 */
using System;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;

[DiagramInfo("uFrameObvador")]
public abstract class EnemyViewBase  : TargeterViewBase{
    
    #region  Constructors

    protected EnemyViewBase() {
    }

    #endregion

    #region  Public Properties

    [UnityEngine.HideInInspector][UFGroup("View Model Properties")]
    public bool _IsBoss;

    public override System.Type ViewModelType {
        get {
            return typeof(EnemyViewModel);
        }
    }

    /// <summary>
    /// The getter casts ViewModelObject, so a bound model that is not an EnemyViewModel throws
    /// InvalidCastException.
    /// </summary>
    public EnemyViewModel Enemy {
        get {
            return ((EnemyViewModel)(ViewModelObject));
        }
        set {
            ViewModelObject = value;
        }
    }

    #endregion

    #region  Create And Init

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<EnemyController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel) {
        // Targeter-level initialization runs first, then IsBoss is written onto the same model
        // object.
        base.InitializeViewModel(viewModel);
        var castedViewModel = ((EnemyViewModel)(viewModel));
        castedViewModel.IsBoss = _IsBoss;

    }	

    #endregion

}

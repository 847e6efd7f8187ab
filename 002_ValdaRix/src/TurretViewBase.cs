using System;
using UnityEngine;
/// <summary>
/// A targeter with no extra inspector fields.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class TurretViewBase : TargeterViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(TurretViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to TurretViewModel
    /// </summary>
    public TurretViewModel Turret
    {
        get { return (TurretViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<TurretController>());
    }
    
    /// <summary>
    /// All targeter state is copied by the base.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}

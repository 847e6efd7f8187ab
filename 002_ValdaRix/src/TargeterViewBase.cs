using System;
using UnityEngine;
using System.Linq;
/// <summary>
/// Shared base for anything that aims, shoots and takes hits, such as players and turrets.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class TargeterViewBase : ViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _Target;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _AutoTarget = default(System.Boolean);

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _AutoShoot = default(System.Boolean);

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _Ship;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _LastHitter;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public float _StunTime = default(System.Single);

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Group = default(System.Int32);

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Kills = default(System.Int32);

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(TargeterViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to TargeterViewModel
    /// </summary>
    public TargeterViewModel Targeter
    {
        get { return (TargeterViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<TargeterController>());
    }
    
    /// <summary>
    /// Copies all values directly without a base call. Each reference becomes null if its view is
    /// missing, has no model yet, or holds a model of the wrong type.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (TargeterViewModel) viewModel;
        // A target view whose model is not a TargeterViewModel is silently dropped to null.
        model.Target = _Target != null ? _Target.ViewModelObject as TargeterViewModel : null;
        model.AutoTarget = _AutoTarget;
        model.AutoShoot = _AutoShoot;
        model.Ship = _Ship != null ? _Ship.ViewModelObject as ShipViewModel : null;
        // LastHitter starts as whatever view the inspector names, or null.
        model.LastHitter = _LastHitter != null ? _LastHitter.ViewModelObject as TargeterViewModel : null;
        // Copied as given. Zero or negative values are not checked here.
        model.StunTime = _StunTime;
        model.Group = _Group;
        // Kills can start above zero when preset in the inspector.
        model.Kills = _Kills;
    }
    
    /// <summary>
    /// Executes the viewmodels SetTarget command
    /// </summary>
    public virtual void ExecuteSetTarget(TargeterViewModel targeter)
    {
        ExecuteCommand(Targeter.SetTarget, targeter);
    }
    
    /// <summary>
    /// Executes the viewmodels Relax command
    /// </summary>
    public virtual void ExecuteRelax()
    {
        ExecuteCommand(Targeter.Relax);
    }
    
    /// <summary>
    /// Executes the viewmodels GetHit command
    /// </summary>
    public virtual void ExecuteGetHit(float arg)
    {
        // The float is passed to the handler unchecked.
        ExecuteCommand(Targeter.GetHit, arg);
    }
    
    /// <summary>
    /// Executes the viewmodels Die command
    /// </summary>
    public virtual void ExecuteDie()
    {
        ExecuteCommand(Targeter.Die);
    }
    
    /// <summary>
    /// Executes the viewmodels Respawn command
    /// </summary>
    public virtual void ExecuteRespawn()
    {
        ExecuteCommand(Targeter.Respawn);
    }
    
    /// <summary>
    /// Executes the viewmodels ChargeWeapon command
    /// </summary>
    public virtual void ExecuteChargeWeapon(JoystickButton arg)
    {
        // Charge and release take the button, so a charge must be paired with a release of the
        // same button by the caller.
        ExecuteCommand(Targeter.ChargeWeapon, arg);
    }
    
    /// <summary>
    /// Executes the viewmodels ReleaseWeapon command
    /// </summary>
    public virtual void ExecuteReleaseWeapon(JoystickButton arg)
    {
        ExecuteCommand(Targeter.ReleaseWeapon, arg);
    }
    
    /// <summary>
    /// Executes the viewmodels SpawnTurret command
    /// </summary>
    public virtual void ExecuteSpawnTurret()
    {
        // Takes no argument. Placement is left to the handler.
        ExecuteCommand(Targeter.SpawnTurret);
    }
}

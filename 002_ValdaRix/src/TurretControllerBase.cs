/*
 * Turret controller base built on TargeterController. It creates TurretViewModel instances and
 * runs the targeter steps through base.Initialize before the abstract InitializeTurret.
 * GameRootController is injected for subclasses to use.
 */
using UnityEngine;

public abstract class TurretControllerBase : TargeterController
{
    public abstract void InitializeTurret(TurretViewModel turret);

    protected TurretControllerBase()
    {
    }

    [Inject]
    public GameRootController GameRootController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new TurretViewModel(this, true);
    }

    public virtual TurretViewModel CreateTurret()
    {
        return (TurretViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeTurret((TurretViewModel)viewModel);
    }
}

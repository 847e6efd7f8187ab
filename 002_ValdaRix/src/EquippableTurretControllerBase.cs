/// <summary>
/// Abstract controller for equippable turrets, extending the purchasable turret controller. It
/// produces EquippableTurretViewModel instances bound to itself, and Initialize completes the
/// inherited setup before casting the model and passing it to InitializeEquippableTurret.
/// </summary>
public abstract class EquippableTurretControllerBase : PurchasableTurretController
{
    public abstract void InitializeEquippableTurret(EquippableTurretViewModel equippableTurret);

    public override ViewModel CreateEmpty()
    {
        return new EquippableTurretViewModel(this, true);
    }

    public virtual EquippableTurretViewModel CreateEquippableTurret()
    {
        return (EquippableTurretViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);

        InitializeEquippableTurret((EquippableTurretViewModel)viewModel);
    }
}

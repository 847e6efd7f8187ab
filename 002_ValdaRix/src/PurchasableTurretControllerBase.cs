/*
 * Extends the consumable controller for turret items. It creates PurchasableTurretViewModel and
 * initializes it in chain order: the inherited steps through base.Initialize first, then
 * InitializePurchasableTurret.
 */
using UnityEngine;

public abstract class PurchasableTurretControllerBase : PurchasableConsumableController
{
    public abstract void InitializePurchasableTurret(PurchasableTurretViewModel purchasableTurret);

    protected PurchasableTurretControllerBase()
    {
    }

    public override ViewModel CreateEmpty()
    {
        return new PurchasableTurretViewModel(this, true);
    }

    public virtual PurchasableTurretViewModel CreatePurchasableTurret()
    {
        // The cast throws InvalidCastException if Create yields a view model of another type.
        return (PurchasableTurretViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializePurchasableTurret((PurchasableTurretViewModel)viewModel);
    }
}

/*
 * Specializes the purchasable consumable controller for power-ups. It injects PowerUpController
 * and produces PurchasablePowerUpViewModel. Initialize runs the consumable base setup first, then
 * the abstract InitializePurchasablePowerUp.
 */
using UnityEngine;

public abstract class PurchasablePowerUpControllerBase : PurchasableConsumableController
{
#region Injections

    [Inject]
    public PowerUpController PowerUpController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new PurchasablePowerUpViewModel( this, true );
    }

    public virtual PurchasablePowerUpViewModel CreatePurchasablePowerUp()
    {
        return ( PurchasablePowerUpViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        // Runs before the cast, so the parent initialization finishes before the power-up hook
        // starts.
        base.Initialize( viewModel );

        InitializePurchasablePowerUp  ( ( PurchasablePowerUpViewModel )viewModel );
    }

    public abstract void InitializePurchasablePowerUp    ( PurchasablePowerUpViewModel purchasablePowerUp );
}

/*
 * Specializes the purchasable item controller for ships. It injects ShipCustomizationController
 * and ShipController and creates PurchasableShipViewModel. In Initialize it runs the item base
 * setup before the abstract InitializePurchasableShip.
 */
using UnityEngine;

public abstract class PurchasableShipControllerBase : PurchasableItemController
{
#region Injections

    [Inject]
    public ShipCustomizationController ShipCustomizationController { get; set; }

    [Inject]
    public ShipController ShipController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new PurchasableShipViewModel( this, true );
    }

    public virtual PurchasableShipViewModel CreatePurchasableShip()
    {
        // The cast throws if Create returns a different view model type.
        return ( PurchasableShipViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        base.Initialize( viewModel );

        InitializePurchasableShip  ( ( PurchasableShipViewModel )viewModel );
    }

    public abstract void InitializePurchasableShip    ( PurchasableShipViewModel purchasableShip );
}

/*
 * Specializes the purchasable item controller for weapons. It injects ShipCustomizationController
 * and WeaponController and creates PurchasableWeaponViewModel. In Initialize it runs the item base
 * setup before the abstract InitializePurchasableWeapon.
 */
using UnityEngine;

public abstract class PurchasableWeaponControllerBase : PurchasableItemController
{
#region Injections

    [Inject]
    public ShipCustomizationController ShipCustomizationController { get; set; }

    [Inject]
    public WeaponController WeaponController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new PurchasableWeaponViewModel( this, true );
    }

    public virtual PurchasableWeaponViewModel CreatePurchasableWeapon()
    {
        // Throws InvalidCastException if Create produces something other than a
        // PurchasableWeaponViewModel.
        return ( PurchasableWeaponViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        base.Initialize( viewModel );

        InitializePurchasableWeapon  ( ( PurchasableWeaponViewModel )viewModel );
    }

    public abstract void InitializePurchasableWeapon    ( PurchasableWeaponViewModel purchasableWeapon );
}

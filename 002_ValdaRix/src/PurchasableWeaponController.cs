/*
 * After the base purchase, passes the weapon's item id to ThisObvador to record the weapon
 * purchase.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class PurchasableWeaponController : PurchasableWeaponControllerBase 
{
    public PurchasableWeaponController()
    {

    }

    public override void InitializePurchasableWeapon(PurchasableWeaponViewModel purchasableWeapon)
    {

    }

    public override void Buy(PurchasableItemViewModel purchasableItem)
    {
        base.Buy(purchasableItem);
        // Unlike ship and turret purchases, the user's data is not changed directly here.
        ThisObvador.Instance.PurchaseWeapon(purchasableItem.ItemId);
    }
}

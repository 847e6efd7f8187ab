/*
 * After the base purchase, marks the ship with the item's id as owned by the logged-in user.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class PurchasableShipController : PurchasableShipControllerBase 
{

    public PurchasableShipController()
    {

    }

    public override void InitializePurchasableShip(PurchasableShipViewModel purchasableShip)
    {

    }

    public override void Buy(PurchasableItemViewModel purchasableItem)
    {
        base.Buy(purchasableItem);
        // Ownership goes only to the logged-in user, keyed by the item id.
        ThisObvador.Instance.LoggedInUser.SetShipAsOwned(purchasableItem.ItemId);
    }
}

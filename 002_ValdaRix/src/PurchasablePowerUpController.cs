/*
 * After the base purchase, records the bought power-up for the logged-in user under the item's id.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class PurchasablePowerUpController : PurchasablePowerUpControllerBase 
{

    public PurchasablePowerUpController()
    {

    }

    public override void InitializePurchasablePowerUp(PurchasablePowerUpViewModel purchasablePowerUp)
    {
    }

    public override void Buy(PurchasableItemViewModel purchasableItem)
    {
		base.Buy(purchasableItem);
        // Always credits the logged-in user, never another local player.
        ThisObvador.Instance.LoggedInUser.AddPowerUp(purchasableItem.ItemId);
    }
}

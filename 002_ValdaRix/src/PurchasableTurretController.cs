/*
 * Buying a turret raises the logged-in user's turret count by one after the base purchase runs.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class PurchasableTurretController : PurchasableTurretControllerBase 
{

    public PurchasableTurretController()
    {

    }

    public override void InitializePurchasableTurret(PurchasableTurretViewModel purchasableTurret)
    {
    }

    public override void Buy(PurchasableItemViewModel purchasableItem)
    {
        base.Buy(purchasableItem);
        // PlayerController checks this count before spawning a turret.
        ThisObvador.Instance.LoggedInUser.UserData.Turrets++;
    }
}

/*
 * Controller for purchasable consumables with an empty initializer, adding nothing to what it
 * inherits.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class PurchasableConsumableController : PurchasableConsumableControllerBase 
{

    public PurchasableConsumableController()
    {

    }

    public override void InitializePurchasableConsumable(PurchasableConsumableViewModel purchasableConsumable)
    {

    }
}

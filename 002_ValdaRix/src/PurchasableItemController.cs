/*
 * Handles selecting a shop item. An unpurchased item is bought through the Soomla store, an owned
 * upgradable item is upgraded, and an owned item that cannot be upgraded does nothing. A purchase
 * with too little currency shows a pop-up that can switch the shop to its currency stage. Any
 * other purchase error is logged and shown in a simple pop-up. Upgrades wait for game data and use
 * the same shop switch as their fallback.
 */
using System;
using System.Linq;
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;
using Soomla;
using Soomla.Store;


public class PurchasableItemController : PurchasableItemControllerBase 
{

    public PurchasableItemController()
    {

    }

    public override void InitializePurchasableItem(PurchasableItemViewModel purchasableItem)
    {

    }

    public override void Select(PurchasableItemViewModel purchasableItem)
    {
        base.Select(purchasableItem);
        if (!purchasableItem.IsPurchased)
        {
            try
            {
                // The InsufficientFundsException catch must stay before the general Exception
                // catch, or it could never be reached.
                StoreInventory.BuyItem(purchasableItem.ItemId);
            }
            catch (InsufficientFundsException)
            {
                InsufficientFundsPopUp.Show(purchasableItem.ItemName, purchasableItem.PriceAmount, ThisObvador.Instance.CurrencyBalance,
                    () => OpenShop(purchasableItem));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                FireLinerPopUp.ShowSimplePopUp("Purchase Error", "Couldn't buy " + purchasableItem.ItemName + ", please try again later...", "OK");
            }
        }
        else if (purchasableItem.IsUpgradable)
        {
            Upgrade(purchasableItem);
        }
    }

    public override void Upgrade(PurchasableItemViewModel purchasableItem)
    {
        base.Upgrade(purchasableItem);
        ThisObvador.Instance.DoWhenGotGameData(purchasableItem, gameData =>
        {
            purchasableItem.UpgradeItem(gameData, () => OpenShop(purchasableItem));
        });
    }

    private void OpenShop(PurchasableItemViewModel purchasableItem)
    {
        this.ExecuteCommand(purchasableItem.ParentShopRoot.SetShopStage, ShopStage.Currency);
    }
}

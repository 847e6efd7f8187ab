using Soomla.Store;
using UnityEngine.Events;

/// <summary>
/// Purchase gate at the end of the free levels. Unlock buys FireLinerStoreAssets.FreemiumTrialUnlock
/// with real money, and onUnlocked runs only once that purchase has been made (or when the unlock
/// is already owned); the popup stays up until then. No or close runs onDeclined.
/// </summary>
public class FreemiumTrialEndedPopUp : FireLinerPopUp
{
    private UnityAction onUnlocked;

    public static void Show(UnityAction onUnlocked, UnityAction onDeclined, bool inGame)
    {
        if (FireLinerStoreAssets.FreemiumTrialUnlock.GetBalance() > 0)
        {
            onUnlocked();
            return;
        }

        var popUp = Show<FreemiumTrialEndedPopUp>(
            "Trial Ended",
            "You have finished the free levels. Unlock all levels to keep playing!",
            "UNLOCK",
            "NO THANKS",
            null,
            () =>
            {
                // The shop builds the whole store on its first visit; before that, the unlock alone
                // is enough to buy it.
                if (!StoreInfo.Goods.Contains(FireLinerStoreAssets.FreemiumTrialUnlock))
                {
                    SoomlaStore.Initialize(new FireLinerStoreAssets());
                }
                StoreInventory.BuyItem(FireLinerStoreAssets.FreemiumTrialUnlock.ItemId);
            },
            onDeclined,
            onDeclined);

        popUp.onUnlocked = onUnlocked;
        StoreEvents.OnItemPurchased -= popUp.OnItemPurchased;
        StoreEvents.OnItemPurchased += popUp.OnItemPurchased;
    }

    private void OnItemPurchased(PurchasableVirtualItem item, string payload)
    {
        if (item.ItemId == FireLinerStoreAssets.FreemiumTrialUnlock.ItemId)
        {
            Dismiss();
            onUnlocked();
        }
    }

    public override void Dismiss()
    {
        base.Dismiss();
        StoreEvents.OnItemPurchased -= OnItemPurchased;
    }
}

/*
 * Handles buying a weapon slot and refilling a slot's consumable with game currency. Both
 * purchases check the current balance first, and a balance equal to the price is enough. On
 * success they play the unlock sound and pop a label with a shockwave. On failure, an
 * insufficient-funds popup offers OpenShop, which opens the shop menu on its currency page.
 */
using ValdaRix.Extensions;
using ValdaRix;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Events;

public class SlotController : SlotControllerBase
{
    #region Public methods

    public override void InitializeSlot(SlotViewModel slot)
    {

    }

    /// <summary>
    /// Slot purchases wait for game data, then pass the ship name and slot to BuyWeaponSlot before
    /// marking the slot available.
    /// </summary>
    public override void Buy(SlotViewModel slot)
    {
        base.Buy(slot);


        ThisObvador.Instance.DoWhenGotGameData(this, (gameData) =>
        {
            if (ThisObvador.Instance.CurrencyBalance >= slot.Price)
            {
                ThisObvador.Instance.BuyWeaponSlot(slot.ParentShip.ShipModel.ShipName, slot);
                slot.IsAvailable = true;

                AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Unlock);

                var pos = new Vector3(0, 0, -5);
                Extensions.PopLabel(pos, "Purchased Slot");
                Extensions.CreateShockWaveHere(pos);
            }
            else
            {
                InsufficientFundsPopUp.Show("Slot", slot.Price, ThisObvador.Instance.CurrencyBalance, OpenShop);
            }
        }, true);

    }

    public override void AddConsumable(SlotViewModel slot)
    {
        base.AddConsumable(slot);

        // Unlike Buy, this runs at once: the price is taken off the balance before the
        // consumable's Buy command runs.
        if (ThisObvador.Instance.CurrencyBalance >= slot.Consumable.PriceAmount)
        {
            ThisObvador.Instance.AddCurrency(-slot.Consumable.PriceAmount);
            ExecuteCommand(slot.Consumable.Buy);
            // The slot's item shows its new stock and its next price.
            slot.Consumable.Amount = slot.Consumable.GetUserAmount(ThisObvador.Instance.GameData);
            slot.Consumable.UpdateItemPrice(ThisObvador.Instance.GameData);
            AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Unlock);

            var pos = new Vector3(0, 0, -5);
            Extensions.PopLabel(pos, "Purchased " + slot.Consumable.ItemName);
            Extensions.CreateShockWaveHere(pos);
        }
        else
        {
            InsufficientFundsPopUp.Show("Slot", slot.Consumable.PriceAmount, ThisObvador.Instance.CurrencyBalance, OpenShop);
        }
    }
    private void OpenShop()
    {
        this.ExecuteCommand<MenuStages>(MainMenuRoot.ShowMenu, MenuStages.Shop);
        this.ExecuteCommand<ShopStage>(this.ShopRoot.SetShopStage, ShopStage.Currency);
    }

    #endregion
}

/*
 * Builds the in-game shop on top of the Soomla store and keeps it in step with the game's own save
 * data. On its first call, InitStore subscribes the store event handlers. Once game data arrives,
 * it turns ships, weapons, the turret and priced power-ups into virtual goods, then initializes
 * Soomla. The initialized event then fills the shop's currency packs, extra currency items and
 * item view models. Later InitStore calls only revalidate the view models the shop already holds.
 * The event handlers copy store balance changes, purchases and market refreshes back into the game
 * data and view models, and CloseStore removes the named handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdaRix.Extensions;
using System.Text.RegularExpressions;
using UniRx;
using ValdaRix;
using UnityEngine.UI;
using Soomla.Store;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public class ShopRootController : ShopRootControllerBase
{
    /// <summary>
    /// Matches from the first "(" to the last ")", so "Big Pack (Some Game)" becomes "Big Pack "
    /// with its trailing space kept; used to trim market titles.
    /// </summary>
    private const string REGEX_TO_REMOVE_FROM_ITEMS_TITLE = @"\(.+\)";
    /// <summary>
    /// Store item id of the turret good; InitPurchasableItems matches it ignoring case.
    /// </summary>
    public const string TURRET_ITEM_ID = "turret";
    public const string TURRET_DISPLAY_NAME = "Turret";
    #region Inspector members
#pragma warning disable 0649
    public Text BalanceLabel;
#pragma warning restore 0649
    #endregion
    #region Members

    /// <summary>
    /// Set only by OnSoomlaStoreInitialized; until then InitStore takes the branch that registers
    /// handlers and builds store assets.
    /// </summary>
    private bool isSoomlaStoreInitialized;
    /// <summary>
    /// Subscription that syncs data on leaving the shop, kept so InitStore can dispose the previous
    /// one instead of stacking callbacks on repeated calls.
    /// </summary>
    private IDisposable onQuitToMenu;

    #endregion

    #region Public methods

    public override void InitializeShopRoot(ShopRootViewModel shopRoot)
    {
    }

    /// <summary>
    /// The first branch runs while the store has not reported itself initialized. After that, each
    /// call only rechecks the view models the shop already holds against the store and game data,
    /// then clears MainMenuRoot.IsBetweenStages, which InitPurchasableItems does on the first path.
    /// </summary>
    public override void InitStore(ShopRootViewModel shopRoot)
    {
        if (MainMenuRoot != null)
        {
            if (this.onQuitToMenu != null)
            {
                this.onQuitToMenu.Dispose();
            }

            // Fires only when the new stage is not Shop and the property's LastValue is Shop, so
            // SyncData(true) runs on leaving the shop rather than on every stage change.
            this.onQuitToMenu = this.MainMenuRoot.StageProperty.Where((newStage) => newStage != MenuStages.Shop && this.MainMenuRoot.StageProperty.LastValue != null && (MenuStages)this.MainMenuRoot.StageProperty.LastValue == MenuStages.Shop).Subscribe((_) =>
            {
                ThisObvador.Instance.SyncData(true);
            });
        }

        if (!isSoomlaStoreInitialized)
        {
            StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
            StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
            StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
            StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
            StoreEvents.OnItemPurchased += OnItemPurchased;
            StoreEvents.OnMarketItemsRefreshFinished += this.OnMarketItemsRefreshFinished;
            StoreEvents.OnMarketItemsRefreshFailed += (error) => Debug.LogError(error);
            StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;

            // Soomla raises OnSoomlaStoreInitialized after SoomlaStore.Initialize, and that
            // handler is what fills the shop lists.
            InitStoreWithGameData();
        }
        else
        {
            // ValidatePurchasableItemState looks each good up by ItemId with Single, so every
            // existing view model must still match exactly one store good.
            ThisObvador.Instance.DoWhenGotGameData(this, (gameData) =>
            {
                foreach (var purchasableShipViewModel in shopRoot.PurchasableShips)
                {
                    this.ValidatePurchasableItemState(gameData, purchasableShipViewModel);
                }

                foreach (var purchasableWeaponViewModel in shopRoot.PurchasbleWeapons)
                {
                    this.ValidatePurchasableItemState(gameData, purchasableWeaponViewModel);
                }

                foreach (var purchasableConsumableViewModel in shopRoot.PurchasableConsumables)
                {
                    this.ValidatePurchasableItemState(gameData, purchasableConsumableViewModel);
                }
            }, true);

            if (MainMenuRoot != null)
            {
                MainMenuRoot.IsBetweenStages = false;
            }
        }
    }

    /// <summary>
    /// Run when the shop's view goes with its scene: this controller's store event handlers go
    /// too, so only the current menu's controller answers the store.
    /// </summary>
    public override void CloseStore(ShopRootViewModel shopRoot)
    {
        StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
        StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseStarted -= OnMarketPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchase -= OnMarketPurchase;
        StoreEvents.OnItemPurchased -= OnItemPurchased;
        StoreEvents.OnMarketItemsRefreshFinished -= this.OnMarketItemsRefreshFinished;
        StoreEvents.OnUnexpectedErrorInStore -= OnUnexpectedErrorInStore;
    }

    public override void SetShopStage(ShopRootViewModel shopRoot, ShopStage stage)
    {
        base.SetShopStage(shopRoot, stage);

        shopRoot.ShopStage = stage;
    }

    #endregion

    #region Utils

    /// <summary>
    /// The Generate calls append to the static FireLinerStoreAssets.Goods list and must finish
    /// before SoomlaStore.Initialize receives the assets object; this is reached only from
    /// InitStore's first-time branch.
    /// </summary>
    private void InitStoreWithGameData()
    {
        ThisObvador.Instance.DoWhenGotGameData(this, (gameData) =>
        {
            FireLinerStoreAssets storeAssets = new FireLinerStoreAssets();

            this.GenerateShipAssets();
            this.GenerateWeaponAssets();
            this.GenerateConsumablesAssets(gameData);

            SoomlaStore.Initialize(storeAssets);
        }, true);
    }

    /// <summary>
    /// Each ship becomes a CATEGORY-equippable good whose item id is ShipName and whose price is
    /// ship.Price in game currency; Soomla's EquippableVG is a LifetimeVG, so validation treats
    /// ships as one-time purchases.
    /// </summary>
    private void GenerateShipAssets()
    {
        foreach (ShipModel ship in ThisObvador.Instance.Ships)
        {
            FireLinerStoreAssets.Goods.Add(new EquippableVG(EquippableVG.EquippingModel.CATEGORY, ship.DisplayName, string.Empty, ship.ShipName, new PurchaseWithVirtualItem(FireLinerStoreAssets.GameCurrency.ItemId, ship.Price)));
        }
    }

    /// <summary>
    /// Weapons become lifetime goods keyed by WeaponName and priced in game currency.
    /// </summary>
    private void GenerateWeaponAssets()
    {
        foreach (WeaponModel weapon in ThisObvador.Instance.Weapons)
        {
            FireLinerStoreAssets.Goods.Add(new LifetimeVG(weapon.DisplayName, string.Empty, weapon.WeaponName, new PurchaseWithVirtualItem(FireLinerStoreAssets.GameCurrency.ItemId, weapon.Price)));
        }
    }

    /// <summary>
    /// Adds the turret at the game data's base price, then one single-use good for each power-up
    /// type whose generated instance has a positive price, keyed by the type's ToString. Types
    /// priced at zero or below get no good, so they never appear in the shop.
    /// </summary>
    private void GenerateConsumablesAssets(ThisGameDataModel gameData)
    {
        FireLinerStoreAssets.Goods.Add(new SingleUseVG(TURRET_DISPLAY_NAME, string.Empty, TURRET_ITEM_ID, new PurchaseWithVirtualItem(FireLinerStoreAssets.GameCurrency.ItemId, gameData.BaseTurretPrice)));
        FireLinerStoreAssets.Goods.AddRange(GameRootController.PowerUpTypeCollection.Select(powerUpType => new { powerUpType, powerUp = GameRootController.GeneratePowerUpByTypeOrRandom(powerUpType) }).Where(a => a.powerUp.Price > 0).Select(a => (VirtualGood)new SingleUseVG(a.powerUp.DisplayName, a.powerUp.Description, a.powerUpType.ToString(), new PurchaseWithVirtualItem(FireLinerStoreAssets.GameCurrency.ItemId, a.powerUp.Price))).ToList());
    }

    /// <summary>
    /// Called from OnSoomlaStoreInitialized, when StoreInfo already holds the currency packs and
    /// goods these methods read.
    /// </summary>
    private void InitStoreItems()
    {
        this.InitCurrencyPacks();
        this.InitExtraCurrencyItems();
        ThisObvador.Instance.DoWhenGotGameData(this, this.InitPurchasableItems, true);
    }

    /// <summary>
    /// Reconciles one view model with its store good and the user data; with no good passed, the
    /// good is found by the view model's ItemId, and Single throws unless exactly one matches.
    /// Lifetime goods count as bought when their store balance is above zero, while single-use
    /// goods take their amount from user data and push it into the store balance.
    /// </summary>
    private void ValidatePurchasableItemState(ThisGameDataModel gameData, PurchasableItemViewModel purchasableItemViewModel, VirtualGood virtualGood = null)
    {
        virtualGood = virtualGood ?? StoreInfo.Goods.Single(g => g.ItemId == purchasableItemViewModel.ItemId);

        purchasableItemViewModel.ItemId = virtualGood.ItemId;

        var itemBalance = StoreInventory.GetItemBalance(virtualGood.ItemId);
        bool isPurchased = false;

        if (virtualGood is LifetimeVG)
        {
            isPurchased = itemBalance > 0;
        }
        else if (virtualGood is SingleUseVG)
        {
            var userAmount = purchasableItemViewModel.GetUserAmount(gameData);
            purchasableItemViewModel.Amount = userAmount;

            // notify is false, so Soomla raises no OnGoodBalanceChanged for this correction.
            virtualGood.ResetBalance(userAmount, false);
        }

        // Bought if either the user data or the store says so.
        purchasableItemViewModel.IsPurchased = purchasableItemViewModel.IsPurchased_UserData || isPurchased;
        purchasableItemViewModel.ItemName = virtualGood.Name;
        purchasableItemViewModel.ItemDescription = virtualGood.Description;
        // The price is truncated to int and formatted with group separators, e.g. 12500 shows as
        // "12,500" under an English culture; UpdateItemPrice runs last and sees these values.
        purchasableItemViewModel.PriceAmount = (int)virtualGood.PurchaseType.GetPriceAmount();
        purchasableItemViewModel.Price = purchasableItemViewModel.PriceAmount.ToString("N0");
        purchasableItemViewModel.IsUpgradable = purchasableItemViewModel.IsUpgradable_GameData;
        purchasableItemViewModel.Level = purchasableItemViewModel.Level_UserData;
        purchasableItemViewModel.UpdateItemPrice(gameData);

        // Copies ownership to whichever side lacks it: a purchase known only to user data is given
        // to the store once, without notify, and one known only to the store is written to user
        // data.
        if (purchasableItemViewModel.IsPurchased)
        {
            if (!isPurchased)
            {
                virtualGood.Give(1, false);
            }

            if (!purchasableItemViewModel.IsPurchased_UserData)
            {
                purchasableItemViewModel.IsPurchased_UserData = true;
            }
        }
    }

    /// <summary>
    /// Creates one view model per store good, choosing its kind by testing the item id as a ship
    /// name, weapon name, power-up type name and then turret id, in that order, so an id matching
    /// several takes the first. After validation, each view model is bucketed by type. Anything not
    /// a weapon, ship or power-up goes to consumables unless it is the freemium trial unlock. Each
    /// bucket is sorted by Order and appended to the shop.
    /// </summary>
    private void InitPurchasableItems(ThisGameDataModel gameData)
    {
        List<PurchasableWeaponViewModel> purchasableWeapons = new List<PurchasableWeaponViewModel>();
        List<PurchasableShipViewModel> purchasableShips = new List<PurchasableShipViewModel>();
        List<PurchasableConsumableViewModel> purchasableConsumables = new List<PurchasableConsumableViewModel>();

        foreach (VirtualGood virtualGood in StoreInfo.Goods)
        {
            PurchasableItemViewModel purchasableItemViewModel;

            if (ThisObvador.Instance.GetShipByName(virtualGood.ItemId, false) != null)
            {
                purchasableItemViewModel = new PurchasableShipController().CreatePurchasableShip();
                purchasableItemViewModel.IsUsePrefabForVisual = true;
            }
            else if (ThisObvador.Instance.GetWeaponByName(virtualGood.ItemId, false) != null)
            {
                purchasableItemViewModel = new PurchasableWeaponController().CreatePurchasableWeapon();
                purchasableItemViewModel.IsUsePrefabForVisual = true;
            }
            else if (GameRootController.PowerUpTypeCollection.Any(p => p.ToString() == virtualGood.ItemId))
            {
                purchasableItemViewModel = new PurchasablePowerUpController().CreatePurchasablePowerUp();
                purchasableItemViewModel.IsUsePrefabForVisual = true;
            }
            else if (virtualGood.ItemId.Equals(TURRET_ITEM_ID, StringComparison.CurrentCultureIgnoreCase))
            {
                purchasableItemViewModel = new PurchasableTurretController().CreatePurchasableTurret();
            }
            else
            {
                purchasableItemViewModel = new PurchasableItemController().CreatePurchasableItem();
            }

            this.ValidatePurchasableItemState(gameData, purchasableItemViewModel, virtualGood);

            if (purchasableItemViewModel is PurchasableWeaponViewModel)
            {
                purchasableWeapons.Add(purchasableItemViewModel as PurchasableWeaponViewModel);
            }
            else if (purchasableItemViewModel is PurchasableShipViewModel)
            {
                purchasableShips.Add(purchasableItemViewModel as PurchasableShipViewModel);
            }
            else if (purchasableItemViewModel is PurchasablePowerUpViewModel)
            {
                purchasableConsumables.Add(purchasableItemViewModel as PurchasablePowerUpViewModel);
            }
            else
            {
                if (virtualGood.ItemId != FireLinerStoreAssets.FreemiumTrialUnlock.ItemId)
                {
                    purchasableConsumables.Add(purchasableItemViewModel as PurchasableConsumableViewModel);
                }
            }
        }

        this.ShopRoot.PurchasableConsumables.AddRange(purchasableConsumables.OrderBy(p => p.Order));
        this.ShopRoot.PurchasbleWeapons.AddRange(purchasableWeapons.OrderBy(p => p.Order));
        this.ShopRoot.PurchasableShips.AddRange(purchasableShips.OrderBy(p => p.Order));

        // Ends the stage transition only after all three lists are filled.
        MainMenuRoot.IsBetweenStages = false;
    }

    /// <summary>
    /// Lists currency packs by ascending coin amount and rates each larger pack against the
    /// smallest pack's coins per price unit; First needs at least one pack.
    /// </summary>
    private void InitCurrencyPacks()
    {
        var virtualCurrencyPacks = StoreInfo.CurrencyPacks.OrderBy(p => p.CurrencyAmount).ToArray();

        var smallPack = virtualCurrencyPacks.First();
        // Integer coins per whole price unit of the smallest pack: 100 coins at price 0.99 rounds
        // to price 1, giving 100.
        int oneSoomlaCoinMilestoneCoins = (smallPack.CurrencyAmount /
                                          Mathf.RoundToInt(smallPack.PurchaseType.GetPriceAmount()));
        for (var index = 0; index < virtualCurrencyPacks.Length; index++)
        {
            var virtualCurrencyPack = virtualCurrencyPacks[index];
            var crystalPack = new CrystalPackController().CreateCrystalPack();
            crystalPack.ItemId = virtualCurrencyPack.ItemId;
            crystalPack.ItemName = virtualCurrencyPack.Name;
            crystalPack.CurrencyAmount = virtualCurrencyPack.CurrencyAmount;
            crystalPack.Price = virtualCurrencyPack.PurchaseType.GetPriceString();
            if (virtualCurrencyPack.ItemId != smallPack.ItemId)
            {
                // With that rate of 100, a pack of 1200 coins at price 10 gives a base of 1000 and
                // PercentFree = (int)(1200 / 1000 * 100) = 120; the division is in float because
                // Mathf.Round returns a float.
                var percentFreeVerifierBaseValue = (Mathf.Round(virtualCurrencyPack.PurchaseType.GetPriceAmount()) * oneSoomlaCoinMilestoneCoins);
                crystalPack.PercentFree = (int)((virtualCurrencyPack.CurrencyAmount / (percentFreeVerifierBaseValue)) * 100);
            }

            // With five packs, index 4 is Best Value and index 2 is Most Popular; with two packs,
            // Length - 3 is -1, so only Best Value is set; a single pack is Best Value.
            if (index == (virtualCurrencyPacks.Length) - 1)
            {
                crystalPack.Popularity = "Best Value";
            }
            else if (index == virtualCurrencyPacks.Length - 3)
            {
                crystalPack.Popularity = "Most Popular";
            }


                this.ShopRoot.CurrencyItems.Add(crystalPack);
        }
    }

    /// <summary>
    /// The like item is offered only when no joysticks are configured, and the video item only
    /// where Unity Ads reports support.
    /// </summary>
    private void InitExtraCurrencyItems()
    {
        if (!JoystickManager.AreJoysticksExistAndConfigured)
        {
            this.ShopRoot.CurrencyItems.Add(new LikeItemController().CreateLikeItem());
        }

        if (Advertisement.isSupported)
        {
            this.ShopRoot.CurrencyItems.Add(new WatchVideoItemController().CreateWatchVideoItem());
        }
    }

    /// <summary>
    /// Plays the unlock sound, then pops a label and a shockwave at the fixed point (0, 0, -5).
    /// </summary>
    private void ShowPurchaseLabel(VirtualItem item)
    {
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Unlock);

        var pos = new Vector3(0, 0, -5);
        Extensions.PopLabel(pos, "Purchased " + item.Name);
        Extensions.CreateShockWaveHere(pos);
    }

    /// <summary>
    /// The sound still plays for the freemium trial unlock; only its dialog is skipped.
    /// </summary>
    private void ShowPurchasePopUpMessage(VirtualItem item)
    {
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Unlock);
        if (item.ItemId != FireLinerStoreAssets.FreemiumTrialUnlock.ItemId)
        {
            FireLinerPopUp.ShowSimplePopUp("Successful Purchase",
                    "You successfully purchased " + item.Name, "OK");
        }
    }
    #endregion

    #region Store events handlers

    /// <summary>
    /// Seeds Soomla's currency balance from the game balance with notify off, since a notified
    /// change would reach OnCurrencyBalanceChanged and add the same amount to the game balance
    /// again. The subscription repeats that reset whenever the game currency changes.
    /// </summary>
    private void OnSoomlaStoreInitialized()
    {
        this.isSoomlaStoreInitialized = true;
        FireLinerStoreAssets.GameCurrency.ResetBalance(ThisObvador.Instance.CurrencyBalance, false);
        ThisObvador.Instance.SubscribeToCurrencyChange(FireLinerStoreAssets.GameCurrency, () => FireLinerStoreAssets.GameCurrency.ResetBalance(ThisObvador.Instance.CurrencyBalance, false));

        this.InitStoreItems();
    }

    /// <summary>
    /// Replaces the name and price of matching shop entries with the market title, minus its
    /// parenthesized part, and the localized price string. Lookup tries consumables, weapons,
    /// ships, then currency items by ProductId; SingleOrDefault throws if one list holds two
    /// entries with that id, and products with no entry are ignored.
    /// </summary>
    private void OnMarketItemsRefreshFinished(ICollection<MarketItem> marketItems)
    {
        Debug.Log(string.Format("Refreshed {0} market items", marketItems == null ? 0 : marketItems.Count));

        if (marketItems != null)
        {
            foreach (MarketItem marketItem in marketItems)
            {
                var purchasableItemViewModel =
              ShopRoot.PurchasableConsumables.SingleOrDefault(i => i.ItemId == marketItem.ProductId)
              ??
              (PurchasableItemViewModel) ShopRoot.PurchasbleWeapons.SingleOrDefault(i => i.ItemId == marketItem.ProductId)
              ??
              (PurchasableItemViewModel)ShopRoot.PurchasableShips.SingleOrDefault(i => i.ItemId == marketItem.ProductId)
              ??
              ShopRoot.CurrencyItems.SingleOrDefault(i => i.ItemId == marketItem.ProductId);

                if (purchasableItemViewModel != null)
                {
                    var matches = Regex.Replace(marketItem.MarketTitle, REGEX_TO_REMOVE_FROM_ITEMS_TITLE, string.Empty);

                    purchasableItemViewModel.ItemName = matches;
                    purchasableItemViewModel.Price = marketItem.MarketPriceAndCurrency;
                }
            }
        }
    }

    /// <summary>
    /// Skips items with a zero price. Otherwise it reports the purchase and shows the label, and
    /// when a matching consumable, weapon or ship view model exists, refreshes its price from game
    /// data and runs its Buy command.
    /// </summary>
    private void OnItemPurchased(PurchasableVirtualItem item, string payload)
    {
        Debug.Log("Purchased item: " + item.ItemId + ", Payload: " + payload);

        if (item.PurchaseType.GetPriceAmount() > 0)
        {
            ThisObvador.Instance.ReportEvent("PurchaseItem", item.ItemId);
            ShowPurchaseLabel(item);
            PurchasableItemViewModel purchasableItem =
            ShopRoot.PurchasableConsumables.SingleOrDefault(i => i.ItemId == item.ItemId)
            ??
            (PurchasableItemViewModel)ShopRoot.PurchasbleWeapons.SingleOrDefault(i => i.ItemId == item.ItemId)
            ??
            (PurchasableItemViewModel)ShopRoot.PurchasableShips.SingleOrDefault(i => i.ItemId == item.ItemId);

            if (purchasableItem != null)
            {
                ThisObvador.Instance.DoWhenGotGameData(this, (gameData) =>
                {
                    purchasableItem.UpdateItemPrice(gameData);
                    ExecuteCommand(purchasableItem.Buy);
                }, true);
            }
            else
            {
                Debug.LogWarning("Couldn't find item: " + item.ItemId);
            }
        }
    }

    /// <summary>
    /// Mirrors every store currency change into the game balance: spending 500 in the store arrives
    /// as amountAdded -500 and lowers the game balance by 500.
    /// </summary>
    private void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int newBalance, int amountAdded)
    {
        ThisObvador.Instance.AddCurrency(amountAdded);
    }

    /// <summary>
    /// Lifetime goods set IsPurchased from a balance above zero; other goods show the new balance
    /// as Amount; goods with no view model are ignored.
    /// </summary>
    private void OnGoodBalanceChanged(VirtualGood virtualGood, int newBalance, int amountAdded)
    {
        PurchasableItemViewModel purchasableItem =
        ShopRoot.PurchasableConsumables.SingleOrDefault(i => i.ItemId == virtualGood.ItemId)
        ??
        (PurchasableItemViewModel)ShopRoot.PurchasbleWeapons.SingleOrDefault(i => i.ItemId == virtualGood.ItemId)
        ??
        (PurchasableItemViewModel)ShopRoot.PurchasableShips.SingleOrDefault(i => i.ItemId == virtualGood.ItemId);

        if (purchasableItem != null)
        {
            if (virtualGood is LifetimeVG)
            {
                purchasableItem.IsPurchased = newBalance > 0;
            }
            else
            {
                purchasableItem.Amount = newBalance;
            }
        }
    }

    /// <summary>
    /// Reports and logs market purchases; the success dialog appears only in the editor.
    /// </summary>
    private void OnMarketPurchase(PurchasableVirtualItem item, string payload,
        Dictionary<string, string> extra)
    {
        ThisObvador.Instance.ReportPurchase(item);
        ThisObvador.Instance.LogPurchase(item.ItemId, extra);

        if (Application.isEditor)
        {
            ShowPurchasePopUpMessage(item);
        }
    }

    private void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
    {
        ThisObvador.Instance.ReportEvent("OnMarketPurchaseCancelled", item.ItemId);
    }

    private void OnMarketPurchaseStarted(PurchasableVirtualItem item)
    {
        ThisObvador.Instance.ReportEvent("OnMarketPurchaseStarted", item.ItemId);
    }

    /// <summary>
    /// Logs and reports the error text, then shows a generic error dialog.
    /// </summary>
    private void OnUnexpectedErrorInStore(string error)
    {
        Debug.LogError(error);
        ThisObvador.Instance.ReportEvent("StoreError", error);
        FireLinerPopUp.ShowSimplePopUp("Shop Error", "An error has occured", "OK").AddDismissActionToYesButton();
    }
    #endregion
}

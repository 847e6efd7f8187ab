// Stand-in for the Soomla Store SDK: in-memory billing; virtual currency and goods are real bookkeeping, a market (real-money) purchase answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    /// <summary>The catalogue a game hands to SoomlaStore.Initialize.</summary>
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough funds to buy " + itemId) { }
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId) : base("No virtual item with id " + itemId) { }
    }

    public static class StoreEvents
    {
        /// <summary>A reset (a new run of the app) drops the handlers of the run before.</summary>
        static StoreEvents() => EngineHost.ResetDone += () => { foreach (var f in typeof(StoreEvents).GetFields()) f.SetValue(null, null); };

        public static Action OnSoomlaStoreInitialized;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
        public static Action<string> OnMarketItemsRefreshFailed;
        public static Action<string> OnUnexpectedErrorInStore;
    }

    public static class SoomlaStore
    {
        /// <summary>Test-only: when a test sets this, market purchases answer paid. Nothing in the game or player sets it.</summary>
        public static bool TestMarketAnswersPaid;

        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.Currencies = storeAssets.GetCurrencies().ToList();
            StoreInfo.Goods = storeAssets.GetGoods().ToList();
            StoreInfo.CurrencyPacks = storeAssets.GetCurrencyPacks().ToList();
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
        public static List<VirtualGood> Goods = new List<VirtualGood>();
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();

        internal static VirtualItem GetItemByItemId(string itemId)
        {
            return (VirtualItem)Goods.FirstOrDefault(i => i.ItemId == itemId) ?? (VirtualItem)CurrencyPacks.FirstOrDefault(i => i.ItemId == itemId)
                ?? Currencies.FirstOrDefault(i => i.ItemId == itemId) ?? throw new VirtualItemNotFoundException(itemId);
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            if (!(StoreInfo.GetItemByItemId(itemId) is PurchasableVirtualItem item)) throw new VirtualItemNotFoundException(itemId);
            item.PurchaseType.Buy(item, string.Empty);
        }

        public static int GetItemBalance(string itemId) => StoreInfo.GetItemByItemId(itemId).GetBalance();
    }

    /// <summary>Balances are kept in PlayerPrefs, as the store's own local storage would keep them on the device.</summary>
    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }

        public virtual int GetBalance() => PlayerPrefs.GetInt("soomla.balance." + ItemId, 0);

        public virtual void Give(int amount, bool notify = true) => ResetBalance(GetBalance() + amount, notify);

        public virtual void ResetBalance(int balance, bool notify = true)
        {
            var old = GetBalance();
            PlayerPrefs.SetInt("soomla.balance." + ItemId, balance);
            if (notify) NotifyBalance(balance, balance - old);
        }

        internal virtual void NotifyBalance(int balance, int amountAdded) { }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }

        internal override void NotifyBalance(int balance, int amountAdded) => StoreEvents.OnCurrencyBalanceChanged?.Invoke(this, balance, amountAdded);
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

        internal override void NotifyBalance(int balance, int amountAdded) => StoreEvents.OnGoodBalanceChanged?.Invoke(this, balance, amountAdded);
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>Owned once: its balance is 0 or 1.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

        public override void Give(int amount, bool notify = true) => ResetBalance(Math.Min(1, GetBalance() + amount), notify);
    }

    public class EquippableVG : LifetimeVG
    {
        public enum EquippingModel { CATEGORY }

        public EquippingModel Equipping;

        public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            Equipping = equippingModel;
        }
    }

    /// <summary>A pack of currency: buying it gives CurrencyAmount of the currency CurrencyItemId.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        public override int GetBalance() => 0;

        public override void Give(int amount, bool notify = true) => StoreInfo.GetItemByItemId(CurrencyItemId).Give(CurrencyAmount * amount, notify);
    }

    public abstract class PurchaseType
    {
        public abstract float GetPriceAmount();
        public abstract string GetPriceString();
        internal abstract void Buy(PurchasableVirtualItem item, string payload);
    }

    /// <summary>A price in another virtual item (a currency): the buy takes it or throws InsufficientFundsException.</summary>
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }

        public override float GetPriceAmount() => Amount;
        public override string GetPriceString() => Amount.ToString();

        /// <summary>
        /// Only OnItemPurchased is raised here; the Soomla store also raises a purchase-started
        /// event before it takes the price.
        /// </summary>
        internal override void Buy(PurchasableVirtualItem item, string payload)
        {
            var target = StoreInfo.GetItemByItemId(TargetItemId);
            if (target.GetBalance() < Amount) throw new InsufficientFundsException(item.ItemId);
            target.Give(-Amount);
            item.Give(1);
            StoreEvents.OnItemPurchased?.Invoke(item, payload);
        }
    }

    /// <summary>A real-money price. There is no market here: the purchase is cancelled unless a test set SoomlaStore.TestMarketAnswersPaid.</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        /// <summary>Paid purchases of this run (a reset starts again): the n-th gets order id "GPA.n" and purchase token "token-n".</summary>
        private static int orders;

        static PurchaseWithMarket() => EngineHost.ResetDone += () => orders = 0;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }

        public override float GetPriceAmount() => (float)MarketItem.Price;
        public override string GetPriceString() => MarketItem.MarketPriceAndCurrency;

        internal override void Buy(PurchasableVirtualItem item, string payload)
        {
            StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
            if (!SoomlaStore.TestMarketAnswersPaid)
            {
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
                return;
            }
            orders++;
            var extra = new Dictionary<string, string> { { "orderId", "GPA." + orders }, { "purchaseToken", "token-" + orders } };
            StoreEvents.OnMarketPurchase?.Invoke(item, payload, extra);
            item.Give(1);
            StoreEvents.OnItemPurchased?.Invoke(item, payload);
        }
    }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
        public string MarketTitle;
        public string MarketPriceAndCurrency;
        public string MarketCurrencyCode = "USD";

        /// <summary>
        /// The title and price string are built from the product id and the price, always in US
        /// dollars (a price of 0.99 gives "$0.99"); the real store fills them from the market's
        /// localized product details.
        /// </summary>
        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
            MarketTitle = productId;
            MarketPriceAndCurrency = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

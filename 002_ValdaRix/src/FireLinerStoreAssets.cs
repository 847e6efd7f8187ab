using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// The store catalogue: the crystal currency, the crystal packs and the trial unlock, all bought
/// with real money, plus the goods the shop adds to Goods from the game data before the store is
/// initialized with this object.
/// </summary>
public class FireLinerStoreAssets : IStoreAssets
{
    public static readonly VirtualCurrency GameCurrency = new VirtualCurrency("Crystal", string.Empty, "crystal");

    public static readonly LifetimeVG FreemiumTrialUnlock = new LifetimeVG("All Levels", "Unlocks every level after the free ones", "all_levels", new PurchaseWithMarket("all_levels", 2.99));

    public static List<VirtualGood> Goods = new List<VirtualGood>();

    private static readonly VirtualCurrencyPack[] CurrencyPacks =
    {
        new VirtualCurrencyPack("10,000 Crystals", string.Empty, "crystals_10000", 10000, GameCurrency.ItemId, new PurchaseWithMarket("crystals_10000", 0.99)),
        new VirtualCurrencyPack("55,000 Crystals", string.Empty, "crystals_55000", 55000, GameCurrency.ItemId, new PurchaseWithMarket("crystals_55000", 4.99)),
        new VirtualCurrencyPack("120,000 Crystals", string.Empty, "crystals_120000", 120000, GameCurrency.ItemId, new PurchaseWithMarket("crystals_120000", 9.99)),
        new VirtualCurrencyPack("250,000 Crystals", string.Empty, "crystals_250000", 250000, GameCurrency.ItemId, new PurchaseWithMarket("crystals_250000", 19.99)),
        new VirtualCurrencyPack("700,000 Crystals", string.Empty, "crystals_700000", 700000, GameCurrency.ItemId, new PurchaseWithMarket("crystals_700000", 49.99))
    };

    /// <summary>
    /// Starts the goods over, so a shop that is built again does not list its goods twice.
    /// </summary>
    public FireLinerStoreAssets()
    {
        Goods = new List<VirtualGood> { FreemiumTrialUnlock };
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new[] { GameCurrency };
    }

    public VirtualGood[] GetGoods()
    {
        return Goods.ToArray();
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return CurrencyPacks;
    }
}

/*
 * Plays the shop and the ship customisation from the main menu through typed commands. Each
 * purchase is checked in three places: the UI text at canvas paths, the logged-in user's data and
 * crystal balance, and the record held by the test game server. The server record is read after a
 * screen is left with Escape or, for the like bonus, after focus returns. Expected balances are
 * worked out from the 10,000 crystals shown on first opening, minus each price paid. Store
 * payments, rewarded videos and the like page run through market, advertisement and focus hooks
 * that the tests control.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop and ship customisation, played from the menu through its buttons.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The shop's canvas root; every shop path below is built from this prefix.
    /// </summary>
    private const string Shop = "Canvas/Shop/ShopRoot/";
    /// <summary>
    /// The customisation's canvas root, shared by the slot, weapon and ship paths.
    /// </summary>
    private const string Custom = "Canvas/CustomizeShip/ShipCustomization/";

    /// <summary>
    /// Scenes.MainMenu is passed to GameTest, so each test here begins with menu paths such as
    /// Canvas/Main available.
    /// </summary>
    public ShopTests() : base(Scenes.MainMenu) { }

    /// <summary>
    /// Chains on Find without a check, so it is only used for elements the test expects to exist.
    /// </summary>
    private static string Text(string path) => Find(path).GetComponent<Text>().text;
    /// <summary>
    /// The logged-in user's local data, which changes at once on a purchase, before any sync.
    /// </summary>
    private static ThisObvadorUserData Data => ThisObvador.Instance.LoggedInUser.UserData;
    /// <summary>
    /// The server's copy of the user data. Single throws unless the server holds exactly one user.
    /// </summary>
    private static JToken Synced => GameServer.Server.Users.Single()["UserData"];
    /// <summary>
    /// Looked up on every read, so it follows the ShopRoot that is current after a scene reload.
    /// </summary>
    private static ShopRootViewModel ShopRoot => Root<ShopRootViewModel>("ShopRoot");
    /// <summary>
    /// Looked up on every read, like ShopRoot, so after a reopened customisation it sees the
    /// current root.
    /// </summary>
    private static ShipCustomizationViewModel Customization => Root<ShipCustomizationViewModel>("ShipCustomization");

    [Fact]
    public void TheShopShowsTheCatalogueOfTheGameDataAndItsButtonsSwitchPages()
    {
        // Five frames let the shop's stage and its lists build before they are read.
        Type("click Canvas/Main/ShopButton", "frames 5");
        var gameData = ThisObvador.Instance.GameData;
        // The ship and weapon lists mirror the game data's catalogue in the same order, compared
        // by item id.
        Assert.Equal(gameData.Ships.Select(s => s.ShipName), ShopRoot.PurchasableShips.Select(s => s.ItemId));
        Assert.Equal(gameData.Weapons.Select(w => w.WeaponName), ShopRoot.PurchasbleWeapons.Select(w => w.ItemId));
        // The consumables list has one entry per power-up type plus one more; the consumables page
        // also lists a PurchasableTurret.
        Assert.Equal(1 + GameRootController.PowerUpTypeCollection.Count(), ShopRoot.PurchasableConsumables.Count);
        // The currency page opens first: the packs by amount, labelled, then like and video.
        Assert.Equal("Most Popular", Text(Shop + "CurrencyPage/Items/CrystalPack[3]/PopularityLabel"));
        Assert.Equal("Best Value", Text(Shop + "CurrencyPage/Items/CrystalPack[5]/PopularityLabel"));
        Assert.Equal("Like us!", Text(Shop + "CurrencyPage/Items/LikeItem/ItemNameLabel"));
        Assert.Equal("Watch a video", Text(Shop + "CurrencyPage/Items/WatchVideoItem/ItemNameLabel"));
        // The starting balance of 10,000 is the basis for every price worked out below.
        Assert.Equal("10,000", Text(Shop + "BalanceButton/Balance"));

        // Switching to weapons removes the currency page from the hierarchy instead of hiding it,
        // so Find answers null.
        Type("click " + Shop + "WeaponsButton");
        Assert.Null(Find(Shop + "CurrencyPage"));
        // The second weapon costs 4,000, the price the insufficient-funds test relies on.
        Assert.Equal("4,000", Text(Shop + "WeaponsPage/Items/PurchasableWeapon[2]/ItemPriceLabel"));
        Type("click " + Shop + "BalanceButton");
        // The balance button leads back to the currency stage.
        Assert.Equal(ShopStage.Currency, ShopRoot.ShopStage);
        Assert.Null(Find(Shop + "WeaponsPage"));
    }

    [Fact]
    public void BuyingAShipWithCrystalsOwnsItThenItsButtonUpgradesIt()
    {
        // The ship list paths count from 1, so PurchasableShip[2] is the second ship, which is
        // ShopRoot.PurchasableShips[1].
        Type("click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "ShipsButton");
        const string interceptor = Shop + "ShipsPage/Items/PurchasableShip[2]/";
        // A locked ship's outline label names its requirement after "Requires:" on a new line.
        Assert.Equal("Requires:\nReach level 3", Text(Shop + "ShipsPage/Items/PurchasableShip[4]/OutlineLabel"));

        // The first click buys the Interceptor for 5,000: 10,000 − 5,000 leaves the 5,000 shown
        // below.
        Type("click " + interceptor + "BuyButton", "frames 2");
        Assert.Contains(Data.OwnedShips, s => s.ShipName == "Interceptor");
        Assert.Equal("5,000", Text(Shop + "BalanceButton/Balance"));
        Assert.Equal("UPGRADE", Text(interceptor + "ButtonText"));
        // Once the ship is owned, the same button becomes an upgrade costing 500.
        Assert.Equal("500", Text(interceptor + "ItemPriceLabel"));

        Type("click " + interceptor + "BuyButton", "frames 2");
        // After the upgrade the ship's level is 2, and the balance is 5,000 − 500 = 4,500.
        Assert.Equal(2, ShopRoot.PurchasableShips[1].Level);
        Assert.Equal("Interceptor Lv.2", Text(interceptor + "ItemNameLabel"));
        Assert.Equal(4500, ThisObvador.Instance.CurrencyBalance);

        // Leaving the shop syncs the user to the server.
        Type("key Escape", "frames 10");
        // Leaving the shop sends both the balance and the upgrade level to the server.
        Assert.Equal(4500, (int)Synced["Currency"]);
        Assert.Equal(2, (int)Synced["Upgrades"]["Interceptor"]);

        // The menu loaded again (as after a game): only its own shop answers the store, so a
        // power-up is paid for once (its store price, 500).
        UnityEngine.EngineHost.LoadScene(Scenes.MainMenu, false);
        Type("seconds 1", "click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "ConsumablesButton",
            "click " + Shop + "ConsumablesPage/Items/PurchasablePowerUp[1]/BuyButton", "frames 2");
        // Paid once at 500: 4,500 − 500 = 4,000. A second answering shop would have left 3,500.
        Assert.Equal(4000, ThisObvador.Instance.CurrencyBalance);
    }

    [Fact]
    public void LockedItemsSayWhatUnlocksThemInOrder()
    {
        Type("click Canvas/Main/ShopButton", "frames 5");
        // The Cruiser is the ship whose lock message is traced through each requirement below.
        var cruiser = ShopRoot.PurchasableShips.Single(s => s.ItemId == "Cruiser");
        // Reads the cruiser and the game data on every call, so each change made between calls
        // shows in the next message.
        string Lock() => PurchasableItemView.GetLockedMessage(cruiser, ThisObvador.Instance.GameData, out _, out _);
        // With nothing changed, the level requirement comes first.
        Assert.Equal("Reach level 1", Lock());
        Data.CurrentLevel = 2;
        // With the level reached, the message names the ship that must be owned first.
        Assert.Equal("Interceptor", Lock());
        var model = ThisObvador.Instance.GetShipByName("Cruiser");
        model.UnlockedAfterInvites = 3;
        // An invite count takes precedence over the missing earlier ship.
        Assert.Equal("Invite 3 people", Lock());
        model.IsRequiresFacebook = true;
        // The Facebook requirement takes precedence over invites.
        Assert.Equal("Facebook Connection", Lock());
        // GetShipByName's model is shared game data, so both changes are undone before the last
        // check, which then sees only the earlier-ship rule.
        model.IsRequiresFacebook = false;
        model.UnlockedAfterInvites = 0;

        // Buying the ship before it unlocks it.
        Type("click " + Shop + "ShipsButton", "click " + Shop + "ShipsPage/Items/PurchasableShip[2]/BuyButton", "frames 2");
        // Owning the Interceptor clears that rule, leaving no lock message.
        Assert.Equal("", Lock());
    }

    [Fact]
    public void BuyingTheNextWeaponAndEquippingItIsSavedOnLeaving()
    {
        // One gamepad: the customise button opens player 1's ship.
        var log = Logged("joysticks 1", "click Canvas/Main/CustomizeShipButton", "frames 5");
        // With one gamepad, customisation opens player 1's ship, which starts as the Fighter.
        Assert.Equal("Fighter", Customization.EquippedShip.ItemId);
        Assert.Equal("Rockets Lv.1", Text(Custom + "NextWeapon/NameLabel"));

        // The pooled cards bind to their items only: no error on opening or after a purchase.
        log += Logged("click " + Custom + "NextWeapon/BuyButton", "frames 2");
        // The log must mention neither errors nor exceptions.
        Assert.DoesNotContain("Error", log);
        Assert.DoesNotContain("Exception", log);
        // The bought weapon is appended after the owned Blaster.
        Assert.Equal(new[] { "Blaster", "Rockets" }, Data.OwnedWeaponNames);
        // Rockets cost 4,000: 10,000 − 4,000 = 6,000.
        Assert.Equal(6000, ThisObvador.Instance.CurrencyBalance);
        // The next-weapon card moves on to the following weapon and shows that weapon's level
        // lock.
        Assert.Equal("SpartanLaser", Customization.NextWeapon.ItemId);
        Assert.Equal("Requires:\nReach level 1", Text(Custom + "NextWeapon/Lock/Requires"));
        Type("key Escape", "frames 10");
        // The server keeps the same order, with Rockets at index 1.
        Assert.Equal("Rockets", (string)Synced["OwnedWeaponNames"][1]);

        // EquippableWeapon[2] is the second owned weapon in the list, which is Rockets.
        Type("click Canvas/Main/CustomizeShipButton", "frames 5", "click " + Custom + "Weapon/ChangeButton",
            "click " + Custom + "WeaponsList/Items/EquippableWeapon[2]/BuyButton", "frames 2");
        Assert.Equal("Rockets Lv.1", Text(Custom + "Weapon/NameLabel"));
        Type("key Escape", "frames 10");
        // The new weapon reaches the server as the equipped one, and the unchanged 6,000 shows
        // that equipping is free.
        Assert.Equal("Rockets", (string)Synced["EquippedItems"]["WeaponName"]);
        Assert.Equal(6000, (int)Synced["Currency"]);
    }

    [Fact]
    public void UpgradingTheEquippedShipAndWeaponRaisesTheirLevelAndStats()
    {
        Type("joysticks 1", "click Canvas/Main/CustomizeShipButton", "frames 5");
        const string ship = Custom + "EquippedShipContainer/CustomizableShip/";
        // The Fighter's first upgrade is priced at 200.
        Assert.Equal("200", Text(ship + "UpgradePrice/UpgradeText"));
        Type("click " + ship + "UpgradeButton", "frames 2");
        // 10,000 − 200 = 9,800, and GetUpgradeLevel now reports level 2.
        Assert.Equal(9800, ThisObvador.Instance.CurrencyBalance);
        Assert.Equal(2, ThisObvador.Instance.GetUpgradeLevel("Fighter", null));
        Assert.Equal("Fighter Lv.2", Text(ship + "Price/PriceLabel"));
        // Compared as exact rich-text markup, so any change to the label's tags or spacing breaks
        // the check.
        Assert.Equal("10<color=lime> ~ 14</color><size=20></size>", Text(ship + "HealthLabel"));

        Type("click " + Custom + "Weapon/UpgradeButton", "frames 2");
        Assert.Equal(9700, ThisObvador.Instance.CurrencyBalance);
        Assert.Equal("Blaster Lv.2", Text(Custom + "Weapon/NameLabel"));
        // The weapon upgrade costs 100: 9,800 − 100 = 9,700.
        Assert.Equal("<color=lime>14</color>", Text(Custom + "WeaponDamageLabel"));
    }

    [Fact]
    public void ASlotTakesAConsumableAndABoughtSlotOpens()
    {
        Type("joysticks 1", "click Canvas/Main/CustomizeShipButton", "frames 5");
        const string right = Custom + "WeaponSlotPlaceHolderRight/Slot/", left = Custom + "WeaponSlotPlaceHolderLeft/Slot/";
        // The left slot starts locked, priced at 1,000.
        Assert.Equal("1,000", Text(left + "BuySlot/PriceLabel"));
        Type("click " + left + "BuySlot/BuyButton", "frames 2");
        // 10,000 − 1,000 = 9,000, and the slot now shows its empty-slot Put button.
        Assert.Equal(9000, ThisObvador.Instance.CurrencyBalance);
        Assert.NotNull(Find(left + "EmptySlot/PutButton"));

        Type("click " + left + "EmptySlot/PutButton", "frames 2");
        // Put selects the equipped ship's slot bound to the left button.
        Assert.Same(Customization.SelectedWeaponSlot, Customization.EquippedShip.Ship.Slots.Single(s => s.Button == JoystickButton.Left));
        Type("click " + Custom + "ConsumablesList/Items/EquippablePowerUp[5]/BuyButton", "frames 2");
        // The fifth consumable card is the force field: stored by its key, shown with its display
        // name.
        Assert.Equal("ForceField", Data.EquippedItems.GetConsumables()[JoystickButton.Left]);
        Assert.Equal("Force Field", Text(left + "Content/NameLabel"));

        // Adding one more of the slot's consumable pays its price.
        var amount = Data.PowerUps["SpeedUp"];
        var balance = ThisObvador.Instance.CurrencyBalance;
        // The right slot already holds SpeedUp, and its add price is read from the label before
        // buying.
        var price = Text(right + "Content/AddButton/PriceLabel");
        Type("click " + right + "Content/AddButton", "frames 2");
        Assert.Equal(amount + 1, Data.PowerUps["SpeedUp"]);
        // The crystals spent, formatted like the label, must equal the price shown, and that price
        // must not be zero.
        Assert.Equal(price, (balance - ThisObvador.Instance.CurrencyBalance).ToString("N0"));
        Assert.NotEqual("0", price);
        // The slot then shows the new stock and the next one's (higher) price.
        Assert.Equal((amount + 1).ToString("N0"), Text(right + "Content/Amount/AmountLabel"));
        // The next add costs 1,500.
        Assert.Equal("1,500", Text(right + "Content/AddButton/PriceLabel"));
        Type("key Escape", "frames 10");
        // The server keys equipped consumables by the button's numeric value written as a string.
        Assert.Equal("ForceField", (string)Synced["EquippedItems"]["ConsumableNames"][((int)JoystickButton.Left).ToString()]);
    }

    [Fact]
    public void WithTwoGamepadsEachPlayerPicksAndKeepsItsOwnUser()
    {
        // Two gamepads send customisation to the Players stage, where a player must be picked
        // first.
        Type("joysticks 2", "click Canvas/Main/CustomizeShipButton", "frames 5");
        Assert.Equal(MenuStages.Players, Root<MainMenuRootViewModel>("MainMenuRoot").Stage);
        // A frame between press and release lets both edges of the second gamepad's right stick
        // register.
        Type("button Joystick2RightStick down", "frames 1", "button Joystick2RightStick up", "frames 5");
        Assert.Equal(2, Customization.PlayerNumber);
        Assert.NotSame(ThisObvador.Instance.LoggedInUser, Customization.Player);
        // Player 2's user comes from OtherUsers under key 2, not from the logged-in user.
        Assert.Same(ThisObvador.Instance.OtherUsers[2], Customization.Player);
    }

    [Fact]
    public void ACrystalPackIsNotCreditedWhileTheMarketAnswersUnpaid()
    {
        // Ten frames let the market's answer arrive before the balance is read.
        Type("click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "CurrencyPage/Items/CrystalPack[1]/BuyButton", "frames 10");
        Assert.Equal(10000, ThisObvador.Instance.CurrencyBalance);
        // The balance stays at 10,000, and the server records the cancelled purchase.
        Assert.Contains(GameServer.Server.AppManCalls, c => c.Contains("OnMarketPurchaseCancelled"));
    }

    [Fact]
    public void WithoutEnoughCrystalsThePopUpOpensTheCrystalsPageOrPlaysAVideo()
    {
        // Buying the Interceptor (5,000) and the second weapon (4,000) leaves 1,000, too few for
        // the 4,000 turret.
        Type("click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "ShipsButton", "click " + Shop + "ShipsPage/Items/PurchasableShip[2]/BuyButton",
            "click " + Shop + "WeaponsButton", "click " + Shop + "WeaponsPage/Items/PurchasableWeapon[2]/BuyButton",
            "click " + Shop + "ConsumablesButton", "click " + Shop + "ConsumablesPage/Items/PurchasableTurret/BuyButton", "frames 5");
        Assert.Equal("Turret costs 4,000 crystals but you have 1,000 crystals. Get some more crystals and try again...", Text("Canvas/InsufficientFundsPopUp/Message"));

        // Yes closes the popup and opens the currency page.
        Type("click Canvas/InsufficientFundsPopUp/YesButton", "frames 30");
        Assert.Null(Find("Canvas/InsufficientFundsPopUp"));
        Assert.NotNull(Find(Shop + "CurrencyPage"));

        Type("click " + Shop + "ConsumablesButton", "click " + Shop + "ConsumablesPage/Items/PurchasableTurret/BuyButton", "frames 5",
            "click Canvas/InsufficientFundsPopUp/VideoButton", "frames 30");
        // The video's bonus is added to the remaining 1,000, and the popup closes.
        Assert.Equal(1000 + ThisObvador.Instance.UserCalculatedVideoBonus, ThisObvador.Instance.CurrencyBalance);
        Assert.Null(Find("Canvas/InsufficientFundsPopUp"));
    }

    [Fact]
    public void AWatchedVideoCreditsTheVideoBonus()
    {
        Type("click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "CurrencyPage/Items/WatchVideoItem/BuyButton", "frames 30");
        Assert.Equal(10000 + ThisObvador.Instance.UserCalculatedVideoBonus, ThisObvador.Instance.CurrencyBalance);
    }

    [Fact]
    public void AVideoLongerThanTheLoadTimeoutPlaysToItsEndAndCredits()
    {
        // The ad is ready at once and plays 15 s: the 10 s load timeout must not cut it short.
        UnityEngine.Advertisements.Advertisement.TestVideoSeconds = 15;
        try
        {
            Type("click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "CurrencyPage/Items/WatchVideoItem/BuyButton", "seconds 12");
            // At 12 s, past the 10 s timeout, no failure popup has opened.
            Assert.Null(Find("Canvas/FireLinerPopUp"));
            Type("seconds 4");
            // At 16 s the 15 s video has ended and its bonus has been credited.
            Assert.Equal(10000 + ThisObvador.Instance.UserCalculatedVideoBonus, ThisObvador.Instance.CurrencyBalance);
        }
        finally { UnityEngine.Advertisements.Advertisement.TestVideoSeconds = 0; }
    }

    [Fact]
    public void LikingThePageCreditsTheLikeBonusOnceWhenTheGameIsBack()
    {
        // Focus off and on stands for leaving the game for the page and coming back, which credits
        // 1,000.
        Type("click Canvas/Main/ShopButton", "frames 5", "click " + Shop + "CurrencyPage/Items/LikeItem/BuyButton", "focus off", "focus on", "frames 10");
        Assert.Equal(11000, ThisObvador.Instance.CurrencyBalance);
        // The like flag and the new balance both reach the server without leaving the shop.
        Assert.True((bool)Synced["IsLiked"]);
        Assert.Equal(11000, (int)Synced["Currency"]);
        Assert.Equal("LIKED!", Text(Shop + "CurrencyPage/Items/LikeItem/ButtonText"));
        // A second focus round-trip credits nothing more.
        Type("focus off", "focus on", "frames 5");
        Assert.Equal(11000, ThisObvador.Instance.CurrencyBalance);
    }
}

// The scene table's shop and ship-customisation screens: pages, item containers, the blocks the views toggle, the prefabs' parts, and the buttons their inspectors wire.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void Shop(ShopRootView shop)
    {
        // Each category button shows its page; the page's item container is what the view fills.
        Transform Page(ShopStage stage, UnityAction show)
        {
            Button(stage + "Button", shop.transform, show);
            return Object("Items", Object(stage + "Page", shop.transform).transform).transform;
        }
        shop._CurrencyItemsContainer = Page(ShopStage.Currency, shop.ShowCurrency);
        shop._PurchasableShipsContainer = Page(ShopStage.Ships, shop.ShowShips);
        shop._PurchasbleWeaponsContainer = Page(ShopStage.Weapons, shop.ShowWeapons);
        shop._PurchasableConsumablesContainer = Page(ShopStage.Consumables, shop.ShowConsumables);
        shop.BalanceLabel = Add<Text>("Balance", Button("BalanceButton", shop.transform, shop.ShowCurrency).transform);
    }

    private static void Customization(ShipCustomizationView view, MenuItemView menu)
    {
        var t = view.transform;
        // The three lists: each opens by its animator and has a button that closes the lists and one to the shop's page.
        Transform List(string name, UnityAction shopFor, out Animator animator, out Button back)
        {
            var page = Object(name + "List", t).transform;
            animator = page.gameObject.AddComponent<Animator>();
            back = Button("BackButton", page, view.HideALL);
            Button("ShopButton", page, shopFor);
            return Object("Items", page).transform;
        }
        view._EquippableShipsContainer = List("Ships", view.ShopForShips, out view.ShipsAnimator, out view.ShipsBackButton);
        view._EquippableWeaponsContainer = List("Weapons", view.ShopForWeapons, out view.WeaponsAnimator, out view.WeaponsBackButton);
        view._EquippableConsumablesContainer = List("Consumables", view.ShopForConsumables, out view.ConsumablesAnimator, out view.ConsumablesBackButton);
        view.NumberOfConsumablesLabel = Add<Text>("Count", view.ConsumablesAnimator.transform);

        // A block's price label sits in its own price box, its outline image in its own lock box.
        Text Price(Transform block) => Add<Text>("PriceLabel", Object("Price", block).transform);
        var weapon = Object("Weapon", t).transform;
        view.WeaponNameLabel = Add<Text>("NameLabel", weapon);
        view.WeaponPriceLabel = Price(weapon);
        view.WeaponUpgradeButton = Button("UpgradeButton", weapon, view.UpgradeEquippedWeapon);
        Button("ChangeButton", weapon, view.ShowWeapons);
        var next = Object("NextWeapon", t).transform;
        view.NextWeaponNameLabel = Add<Text>("NameLabel", next);
        view.NextWeaponPriceLabel = Price(next);
        view.NextWeaponBuyButton = Button("BuyButton", next, () => view.ExecuteBuyNextWeapon());
        view.NextWeaponUpgradeButton = Button("UpgradeButton", next, view.UpgradeNextWeapon);
        var weaponLock = Object("Lock", next).transform;
        view.NextWeaponOutlineImage = Add<Image>("Outline", weaponLock);
        view.NextWeaponOutlineText = Add<Text>("Requires", weaponLock);
        var ship = Object("NextShip", t).transform;
        view.NextShipNameLabel = Add<Text>("NameLabel", ship);
        view.NextShipPriceLabel = Price(ship);
        view.NextShipBuyButton = Button("BuyButton", ship, () => view.ExecuteBuyNextShip());
        view.NextShipUpgradeButton = Button("UpgradeButton", ship, view.UpgradeNextShip);
        var shipLock = Object("Lock", ship).transform;
        view.NextShipOutlineImage = Add<Image>("Outline", shipLock);
        view.NextShipOutlineText = Add<Text>("Requires", shipLock);
        view.NextShipAccelerationLabel = Add<Text>("AccelerationLabel", Object("Acceleration", Object("Stats", ship).transform).transform);
        view.BalanceLabel = Add<Text>("Balance", (view.BalanceButton = Button("BalanceButton", t, view.ShopForCrystals)).transform);
        view.ShopBackButton = Button("BackButton", t, menu.HandleBackButton);

        Prefabs();
    }

    /// <summary>
    /// The Resources prefabs whose views switch their labels' boxes on and off (a blank prefab's
    /// label would sit on the view itself): the view with those boxes, built once a run.
    /// </summary>
    private static void Prefabs()
    {
        T Prefab<T>(string name) where T : Component
        {
            var prefab = Resources.Load<GameObject>(name);
            return prefab.GetComponents<T>().Length > 0 ? null : prefab.AddComponent<T>();
        }
        T Card<T>(string name) where T : PurchasableItemView
        {
            var card = Prefab<T>(name);
            if (card) card.ItemPriceLabel = Part<Text>("PriceLabel", Part<Transform>("Price", card.transform));
            return card;
        }
        Card<EquippableShipView>("EquippableShip");
        Card<EquippableWeaponView>("EquippableWeapon");
        Card<EquippablePowerUpView>("EquippablePowerUp");
        Card<EquippableTurretView>("EquippableTurret");
        foreach (var ship in new CustomizableShipView[] { Card<CustomizableShipView>("CustomizableShip"), Card<PlayerShipView>("PlayerShipView") })
            if (ship) ship.UpgradeText = Part<Text>("UpgradeText", Part<Transform>("UpgradePrice", ship.transform));

        var slot = Prefab<SlotGuiView>("Slot");
        if (!slot) return;
        var buy = Part<RectTransform>("BuySlot", slot.transform);
        slot.BuySlotRect = buy;
        slot.BuySlotButton = Part<Button>("BuyButton", buy);
        slot.SlotPriceLabel = Part<Text>("PriceLabel", buy);
        slot.EmptySlotRect = Part<RectTransform>("EmptySlot", slot.transform);
        slot.PutConsumableButton = Part<Button>("PutButton", slot.EmptySlotRect);
        var content = slot.SlotContentRect = Part<RectTransform>("Content", slot.transform);
        slot.NameLabel = Part<Text>("NameLabel", content);
        slot.ChangeConsumableButton = Part<Button>("ChangeButton", content);
        slot.AmountLabel = Part<Text>("AmountLabel", Part<Transform>("Amount", content));
        slot.AddConsumableButton = Part<Button>("AddButton", content);
        slot.ConsumablePriceLabel = Part<Text>("PriceLabel", slot.AddConsumableButton.transform);
    }

    /// <summary>A part of a prefab: an object under parent with the component (its transform for Transform types).</summary>
    private static T Part<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}

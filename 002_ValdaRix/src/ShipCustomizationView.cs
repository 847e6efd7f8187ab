/*
 * Drives a Unity ship-customization screen. It mirrors the view model's weapons, ships and
 * consumables into three horizontal item containers, shows the equipped ship with one slot view
 * per weapon slot, and fills three info blocks ("weapon", "nextWeapon", "nextShip") with names,
 * prices, stats, buttons and a spinning 3D preview. The base class's …Added, …Removed, …Changed
 * and …Executed overrides drive all of this, and item, ship, slot and preview objects are taken
 * from and returned to ObjectPooler. ToggleContainers is the one switch for panels: it expands at
 * most one panel, moves joystick navigation between that panel and the main screen, and registers
 * this view as the back-button handler. Work that needs game data runs in callbacks handed to
 * ThisObvador.Instance.DoWhenGotGameData, which receive the game data as their argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using FacebookAPI;
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Acts as the active back-button handler only while a panel is open, because ToggleContainers
/// registers and unregisters it; HandleBackButton then collapses every panel.
/// </summary>
public class ShipCustomizationView : ShipCustomizationViewViewBase, IActiveBackButtonHandler
{
    /// <summary>
    /// Name of the bool parameter read and written on each panel animator to expand or collapse
    /// that panel.
    /// </summary>
    private const string ANIMATOR_TRIGGER_IS_MAXIMIZED = "IsMaximized";
    
    /// <summary>
    /// How many items fit across each container's visible width. The first item added divides the
    /// container width by this count to fix a per-item width, e.g. 900 px / 3 = 300 px.
    /// </summary>
    public int ShipsOnScreen = 3;
    public int WeaponsOnScreen = 3;
    public int ConsumablesOnScreen = 3;

    public Color NormalTextColor = Color.red;
    /// <summary>
    /// In LoadItemInBlock, LockedTextColor tints the requirement outline when neither the currency
    /// flag nor the Facebook flag is set, and FacebookTextColor tints it when either one is set.
    /// </summary>
    public Color LockedTextColor = Color.red;
    public Color FacebookTextColor = new Color(0.4f, 0.5f, 0.72f);
    public Color OwnedTextColor = Color.yellow;
    public Color EquippedTextColor = Color.green;

    /// <summary>
    /// Both values are passed unchanged to SmoothScrollTo when ScrollToItem scrolls a container
    /// toward the selected item.
    /// </summary>
    public float ScrollSpeed = 10;
    public float ScrollThreashold = 0.001f;

    /// <summary>
    /// The equipped ship view is created under EquippedShipContainer, and each slot view goes under
    /// the Top, Right or Left placeholder that matches its slot's joystick button.
    /// </summary>
    public RectTransform EquippedShipContainer;
    public RectTransform WeaponSlotPlaceHolderTop;
    public RectTransform WeaponSlotPlaceHolderRight;
    public RectTransform WeaponSlotPlaceHolderLeft;

    /// <summary>
    /// Parents for the 3D previews of the "weapon", "nextWeapon" and "nextShip" blocks, passed
    /// through LoadItemInBlock to OnItemVisualLoaded.
    /// </summary>
    public RectTransform WeaponModelPlaceHolder;
    public RectTransform NextWeaponModelPlaceHolder;
    public RectTransform NextShipModelPlaceHolder;

    public Text WeaponNameLabel;
    public Text WeaponDamageLabel;
    public Text WeaponShotCountLabel;
    public Text WeaponChargeTimeLabel;
    public Text NextWeaponNameLabel;
    public Text NextWeaponDamageLabel;
    public Text NextWeaponShotCountLabel;
    public Text NextWeaponChargeTimeLabel;
    public Animator WeaponsAnimator;
    public Animator ShipsAnimator;
    public Animator ConsumablesAnimator;
    public Text BalanceLabel;
    public Button BalanceButton;
    public Button ShopBackButton;
    public Button ShipsBackButton;
    public Button WeaponsBackButton;
    public Button ConsumablesBackButton;

    /// <summary>
    /// Local position and world euler angles that OnItemVisualLoaded applies to each block's
    /// preview object.
    /// </summary>
    public Vector3 WeaponVisualRotation;
    public Vector3 NextWeaponVisualRotation;
    public Vector3 NextShipVisualRotation;
    public Vector3 WeaponVisualPosition;
    public Vector3 NextWeaponVisualPosition;
    public Vector3 NextShipVisualPosition;

    public Text WeaponPriceLabel;
    public Button WeaponUpgradeButton;
    public Text NextWeaponPriceLabel;
    public Text NextShipNameLabel;
    public Text NextShipPriceLabel;
    public Text NextWeaponOutlineText;
    public Image NextWeaponOutlineImage;
    public Button NextWeaponBuyButton;
    public Button NextWeaponUpgradeButton;
    public Text NextShipOutlineText;
    public Image NextShipOutlineImage;
    public Button NextShipBuyButton;
    public Button NextShipUpgradeButton;
    public Text NextShipSlotsLabel;
    public Text NextShipHealthLabel;
    public Text NextShipTopSpeedLabel;
    public Text NextShipAccelerationLabel;
    public Slider NextShipHealthSlider;
    public Slider NextShipTopSpeedSlider;
    public Slider NextShipAccelerationSlider;
    public Text NumberOfConsumablesLabel;
    /// <summary>
    /// Multiplied by 200 in OnItemVisualLoaded, so a value of 1 gives a local scale of 200 on every
    /// axis and 0.5 gives 100.
    /// </summary>
    public float WeaponVisualScale = 1;
    public float NextWeaponVisualScale = 1;
    public float NextShipVisualScale = 1;

    /// <summary>
    /// Per-item widths in each container. They stay 0 until the first item is added, and the …Added
    /// methods use that 0 to detect the first item.
    /// </summary>
    private float singleShipWidth;
    private float singleWeaponWidth;
    private float singleConsumableWidth;

    /// <summary>
    /// Live views that navigation, particle and "IN USE" updates loop over. The …Added methods fill
    /// them and the …Removed methods prune them, while slotViews is rebuilt whenever the equipped
    /// ship view is recreated.
    /// </summary>
    private readonly List<EquippableWeaponView> weaponViews = new List<EquippableWeaponView>();
    private readonly List<EquippableShipView> shipViews = new List<EquippableShipView>();
    private readonly List<PurchasableItemView> consumableViews = new List<PurchasableItemView>();
    private readonly List<SlotGuiView> slotViews = new List<SlotGuiView>();
    /// <summary>
    /// Maps a block key ("weapon", "nextWeapon", "nextShip") to the preview object now shown in
    /// that block, so a later load can reuse it or pool it.
    /// </summary>
    private readonly Dictionary<string, GameObject> visuals = new Dictionary<string, GameObject>();

    /// <summary>
    /// previouslySelected holds the object that was selected when a panel was opened, and
    /// SelectPreviousButton restores it. didSelectShip is set by ShowShips so that focus goes back
    /// to the equipped ship's buy button instead.
    /// </summary>
    private GameObject previouslySelected;
    private bool didSelectShip;
    /// <summary>
    /// Write-only switches that turn each view's buy-button navigation on or off. Destroyed entries
    /// fail Unity's bool conversion and are skipped.
    /// </summary>
    private bool IsWeaponsNavigatable { set { foreach (var view in weaponViews) { if (view) { SetViewNavigation(view, value); } } } }
    private bool IsShipsNavigatable { set { foreach (var view in shipViews) { if (view) { SetViewNavigation(view, value); } } } }

    /// <summary>
    /// Besides navigation, this also switches each consumable's TrailRenderer, so consumable trails
    /// only draw while their panel is open.
    /// </summary>
    private bool IsConsumablesNavigatable
    {
        set
        {
            foreach (var view in consumableViews.Where(view => view))
            {
                SetViewNavigation(view, value);
                var trail = view.GetComponentInChildren<TrailRenderer>();
                if (trail)
                {
                    trail.enabled = value;
                }
            }
        }
    }
    /// <summary>
    /// Pooled view showing the equipped ship. It is null when no ship is equipped or after
    /// RemoveExistingShipView.
    /// </summary>
    private CustomizableShipView purchasableShipView;
    
    /// <summary>
    /// Takes a weapon item view from the pool under the weapons container and binds it to the given
    /// view model.
    /// </summary>
    public override ViewBase CreateEquippableWeaponsView(EquippableWeaponViewModel item)
    {
        return _EquippableWeaponsContainer.InstantiateViewOrGetFromPool(item);
    }

    /// <summary>
    /// Sizes the content for a fixed per-item width: with 300 px per item and 4 weapons, sizeDelta
    /// becomes (1200, 0). The buy button starts non-navigable and particles start off until the
    /// weapons panel opens.
    /// </summary>
    public override void EquippableWeaponsAdded(ViewBase item)
    {
        base.EquippableWeaponsAdded(item);

        RectTransform container = _EquippableWeaponsContainer.GetComponent<RectTransform>();
        // Runs only for the first item, while the width is still unknown. Anchors and pivot are
        // centred at the same moment.
        if (singleWeaponWidth <= 0)
        {
            singleWeaponWidth = container.rect.width / WeaponsOnScreen;
            container.CenterAnchorsAndPivot();
        }
        // The width is taken from the view model's count, which already includes the new item
        // after the base call.
        container.sizeDelta = Vector2.right * ShipCustomization.EquippableWeapons.Count * singleWeaponWidth;

        EquippableWeaponView weaponView = item as EquippableWeaponView;
        if (weaponView)
        {
            weaponView.BuyButton.SetNavigation(false);
            weaponViews.Add(weaponView);
        }
        else
        {
            Debug.LogError("View is not a weapon view: " + item);
        }
        SetParticleEmission(item, false);
    }

    /// <summary>
    /// The view is dropped from the navigation list before its GameObject goes back to the pool.
    /// </summary>
    public override void EquippableWeaponsRemoved(ViewBase item)
    {
        base.EquippableWeaponsRemoved(item);
		weaponViews.Remove(item as EquippableWeaponView);
        ObjectPooler.Instance.PoolObject(item.gameObject);
    }

    public override ViewBase CreateEquippableShipsView(EquippableShipViewModel item)
    {
        return _EquippableShipsContainer.InstantiateViewOrGetFromPool(item);
    }

    /// <summary>
    /// Same sizing and setup as for weapons, applied to the ships container: e.g. 3 ships at 250 px
    /// give a 750 px wide content.
    /// </summary>
    public override void EquippableShipsAdded(ViewBase item)
    {
        base.EquippableShipsAdded(item);

        RectTransform container = _EquippableShipsContainer.GetComponent<RectTransform>();
        if (singleShipWidth <= 0)
        {
            singleShipWidth = container.rect.width / ShipsOnScreen;
            container.CenterAnchorsAndPivot();
        }
        container.sizeDelta = Vector2.right * ShipCustomization.EquippableShips.Count * singleShipWidth;

        EquippableShipView shipView = item as EquippableShipView;
        if (shipView)
        {
            shipView.BuyButton.SetNavigation(false);
            shipViews.Add(shipView);
        }
        else
        {
			Debug.LogError("View is not a ship view: " + item);
        }
        SetParticleEmission(item, false);
    }

    /// <summary>
    /// Drops the ship item view from the list and returns its GameObject to the pool.
    /// </summary>
    public override void EquippableShipsRemoved(ViewBase item)
    {
        base.EquippableShipsRemoved(item);
        shipViews.Remove(item as EquippableShipView);
		ObjectPooler.Instance.PoolObject(item.gameObject);
    }

    /// <summary>
    /// Same sizing as for weapons, plus the consumable's button text starts as "SELECT" and the
    /// count label is refreshed. HideUsedConsumables can later change that text to "IN USE".
    /// </summary>
    public override void EquippableConsumablesAdded(ViewBase item)
    {
        base.EquippableConsumablesAdded(item);

        RectTransform container = _EquippableConsumablesContainer.GetComponent<RectTransform>();
        if (singleConsumableWidth <= 0)
        {
            singleConsumableWidth = container.rect.width / ConsumablesOnScreen;
            container.CenterAnchorsAndPivot();
        }
        container.sizeDelta = Vector2.right * ShipCustomization.EquippableConsumables.Count * singleConsumableWidth;

        PurchasableItemView consumableView = item as PurchasableItemView;
        if (consumableView)
        {
            consumableView.ButtonText.text = "SELECT";
            consumableView.BuyButton.SetNavigation(false);
            consumableViews.Add(consumableView);
        }
        else
        {
			Debug.LogError("View is not a consumable view: " + item);
        }
        SetParticleEmission(item, false);
        NumberOfConsumablesLabel.text = ShipCustomization.EquippableConsumables.Count.ToString();
    }

    /// <summary>
    /// The count label shows the view model's count after the base call has removed the item.
    /// </summary>
    public override void EquippableConsumablesRemoved(ViewBase item)
    {
        base.EquippableConsumablesRemoved(item);
        consumableViews.Remove(item as PurchasableItemView);
		ObjectPooler.Instance.PoolObject(item.gameObject);
        NumberOfConsumablesLabel.text = ShipCustomization.EquippableConsumables.Count.ToString();
    }

    /// <summary>
    /// The ship view and its slots are rebuilt only when no live, active view exists or the item ID
    /// has changed; otherwise the current view is reused and only its data and labels are
    /// refreshed. A null model clears both the ship and its slots.
    /// </summary>
    public override void EquippedShipChanged(CustomizableShipViewModel purchasableShipViewModel)
    {
        base.EquippedShipChanged(purchasableShipViewModel);
        if (purchasableShipViewModel != null)
        {
            // The conditions are tested left to right, so the ItemId comparison only runs on a
            // view that is still live and active.
            if (!purchasableShipView ||
                !purchasableShipView.gameObject ||
                !purchasableShipView.gameObject.activeSelf ||
                purchasableShipView.PurchasableShip.ItemId != purchasableShipViewModel.ItemId)
            {
                // Old slot views and the old ship view go back to the pool before the new ship
                // view is taken from it.
                RemoveWeaponSlots();
                RemoveExistingShipView();
                purchasableShipView = EquippedShipContainer.InstantiateViewOrGetFromPool(purchasableShipViewModel) as CustomizableShipView;

                if (purchasableShipView != null)
                {
                    // The ship view is told which player it belongs to before its slots and labels
                    // are filled.
                    purchasableShipView.PlayerNumber = ShipCustomization.PlayerNumber;
                    // Clicking the equipped ship opens the ships panel. Earlier listeners are
                    // removed first so that a reused pooled instance does not gain a second
                    // ShowShips listener.
                    purchasableShipView.BuyButton.onClick.RemoveAllListeners();
                    purchasableShipView.BuyButton.onClick.AddListener(ShowShips);

                    foreach (var localSlot in purchasableShipViewModel.Ship.Slots)
                    {
                        RectTransform slotParent;
                        // Each slot's joystick button picks its placeholder. Any other button
                        // throws ArgumentOutOfRangeException, which stops the loop and skips the
                        // rest of this rebuild.
                        switch (localSlot.Button)
                        {
                            case JoystickButton.Top:
                                slotParent = WeaponSlotPlaceHolderTop;
                                break;
                            case JoystickButton.Right:
                                slotParent = WeaponSlotPlaceHolderRight;
                                break;
                            case JoystickButton.Left:
                                slotParent = WeaponSlotPlaceHolderLeft;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        SlotGuiView slotView = slotParent.InstantiateViewOrGetFromPool(localSlot) as SlotGuiView;
                        if (slotView)
                        {
                            // Resets the pooled transform: zero local position, unit scale, and a
                            // zero sizeDelta so the slot's rect matches its anchors.
                            slotView.transform.localPosition = Vector3.zero;
                            slotView.transform.localScale = Vector3.one;
                            slotView.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                            slotViews.Add(slotView);
                        }
                    }
                    
                    // Particles on the equipped ship are turned on, while item views added to
                    // panels start with particles off.
                    SetParticleEmission(purchasableShipView, true);
                }
            }

            // Assigned on every call, including when the view was reused, so a reused view still
            // shows the latest model.
            if (purchasableShipView != null)
            {
                purchasableShipView.PurchasableItem = purchasableShipViewModel;
            }
            
            UpdateShipLabels();
            UpdateSlotLabels();
        }
        else
        {
            RemoveWeaponSlots();
            RemoveExistingShipView();
        }
    }

    /// <summary>
    /// Matches each slot of the equipped ship to the slot view with the same Button and pushes the
    /// new slot data into it. SingleOrDefault throws if two slot views share a button, and a slot
    /// with no matching view is skipped.
    /// </summary>
    private void UpdateSlotLabels()
    {
        foreach (var localSlot in ShipCustomization.EquippedShip.Ship.Slots)
        {
            var slot = localSlot;
            var slotView = slotViews.SingleOrDefault(s => s.Slot.Button == slot.Button);
            if (slotView)
            {
                slotView.Slot = slot;
                slotView.UpdateVisibility();
            }
        }
    }

    /// <summary>
    /// Runs inside a game-data callback. The price label is reused to show the ship's name, and the
    /// name label shows the player name or, if that is null, "Player " plus the player number, e.g.
    /// "Player 2".
    /// </summary>
    private void UpdateShipLabels()
    {
        if (purchasableShipView != null)
        {
            ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
            {
                purchasableShipView.UpdateVisibilityByGameData(gameData);
                purchasableShipView.ItemPriceLabel.text = ShipCustomization.EquippedShip.ItemName;
                purchasableShipView.ItemNameLabel.text = ShipCustomization.Player.UserData.PlayerName ?? "Player " + ShipCustomization.PlayerNumber;
            });
        }
    }

    /// <summary>
    /// Returns the equipped ship view to the pool and clears the field, so later truthiness checks
    /// see no ship.
    /// </summary>
    private void RemoveExistingShipView()
    {
        if (purchasableShipView)
        {
		    ObjectPooler.Instance.PoolObject(purchasableShipView.gameObject);
            purchasableShipView = null;
        }
    }

    /// <summary>
    /// Every slot view goes back to the pool and the list is emptied, so the next ship starts with
    /// no slots.
    /// </summary>
    private void RemoveWeaponSlots()
    {
        foreach (var slotView in slotViews)
        {
            ObjectPooler.Instance.PoolObject(slotView.gameObject);
        }
        slotViews.Clear();
    }

    /// <summary>
    /// The equipped-weapon block has no outline or buy button, so only the upgrade button can be
    /// shown there.
    /// </summary>
    public override void EquippedWeaponChanged(EquippableWeaponViewModel equippedWeapon)
    {
        base.EquippedWeaponChanged(equippedWeapon);
        LoadWeaponInBlock("weapon", equippedWeapon,
            WeaponModelPlaceHolder, WeaponVisualScale, WeaponVisualPosition, WeaponVisualRotation,
            WeaponNameLabel, WeaponPriceLabel, WeaponShotCountLabel, WeaponChargeTimeLabel, WeaponDamageLabel, WeaponUpgradeButton);
    }

    /// <summary>
    /// The next-weapon block passes all optional controls, so it can show a lock outline, a buy
    /// button and an upgrade button.
    /// </summary>
    public override void NextWeaponChanged(EquippableWeaponViewModel nextWeapon)
    {
        base.NextWeaponChanged(nextWeapon);
        LoadWeaponInBlock("nextWeapon", nextWeapon,
            NextWeaponModelPlaceHolder, NextWeaponVisualScale, NextWeaponVisualPosition, NextWeaponVisualRotation,
            NextWeaponNameLabel, NextWeaponPriceLabel, NextWeaponShotCountLabel, NextWeaponChargeTimeLabel, NextWeaponDamageLabel, NextWeaponUpgradeButton,
            NextWeaponOutlineText, NextWeaponOutlineImage, NextWeaponBuyButton);
    }
    
    /// <summary>
    /// Fills the shared block first, then the ship stats in a game-data callback. A null ship
    /// clears the slot text and hides the stats panel.
    /// </summary>
    public override void NextShipChanged(EquippableShipViewModel nextShip)
    {
        base.NextShipChanged(nextShip);
        LoadItemInBlock("nextShip", nextShip,
            NextShipModelPlaceHolder, NextShipVisualScale, NextShipVisualPosition, NextShipVisualRotation,
            NextShipNameLabel, NextShipPriceLabel, NextShipUpgradeButton,
            NextShipOutlineText, NextShipOutlineImage, NextShipBuyButton);

        if (nextShip != null)
        {
            ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
            {
                // The stats panel is the grandparent of the acceleration label; the null branch
                // below hides the same object.
                NextShipAccelerationLabel.transform.parent.parent.gameObject.SetActive(true);
                var shipModel = nextShip.SafeShipModel;
                NextShipSlotsLabel.text = shipModel.MaxSlots + "  SLOTS";
                float myAcceleration = shipModel.CalculateUpgradedAcceleration(nextShip.Level);
                // Level 1 or lower shows a rounded number ("N0": 12.6 becomes "13"). Higher levels
                // show the raw value in a lime rich-text tag, e.g. "<color=lime>12.6</color>".
                NextShipAccelerationLabel.text = nextShip.Level <= 1 ? myAcceleration.ToString("N0") : string.Format("<color=lime>{0}</color>", myAcceleration);
                // A maxValue of 1 or less is treated as not yet set, so the slider range is taken
                // once from the fastest-accelerating ship in the game data. An empty ship list
                // leaves it unchanged.
                if (NextShipAccelerationSlider.maxValue <= 1)
                {
                    var maxSpeed = gameData.Ships.OrderByDescending(s => s.Acceleration).FirstOrDefault();
                    if (maxSpeed != null)
                    {
                        NextShipAccelerationSlider.maxValue = maxSpeed.Acceleration;
                    }
                }
                NextShipAccelerationSlider.value = myAcceleration;

                float myTopSpeed = shipModel.CalculateUpgradedTopSpeed(nextShip.Level);
                NextShipTopSpeedLabel.text = nextShip.Level <= 1 ? myTopSpeed.ToString("N0") : string.Format("<color=lime>{0}</color>", myTopSpeed);
                // Same one-time range setup, this time from the highest TopSpeed in the game data.
                if (NextShipTopSpeedSlider.maxValue <= 1)
                {
                    var maxSpeed = gameData.Ships.OrderByDescending(s => s.TopSpeed).FirstOrDefault();
                    if (maxSpeed != null)
                    {
                        NextShipTopSpeedSlider.maxValue = maxSpeed.TopSpeed;
                    }
                }
                NextShipTopSpeedSlider.value = myTopSpeed;

                // The displayed health and the slider value are the upgraded health times 10, e.g.
                // 25 becomes 250.
                var myHealth = shipModel.CalculateUpgradedHealth(nextShip.Level) * 10;
                NextShipHealthLabel.text = nextShip.Level <= 1 ? myHealth.ToString("N0") : string.Format("<color=lime>{0}</color>", myHealth);
                // Same one-time range setup, from the ship with the highest Health.
                if (NextShipHealthSlider.maxValue <= 1)
                {
                    var maxHealth = gameData.Ships.OrderByDescending(s => s.Health).FirstOrDefault();
                    if (maxHealth != null)
                    {
                        NextShipHealthSlider.maxValue = maxHealth.Health;
                    }
                }
                NextShipHealthSlider.value = myHealth;
            });
        }
        else
        {
            // With no next ship, the slot count is blanked and the whole stats panel is hidden.
            NextShipSlotsLabel.text = string.Empty;
            NextShipAccelerationLabel.transform.parent.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the shared name, price, button and preview parts through LoadItemInBlock, then the
    /// three weapon stat labels. Like the ship stats, level 1 or lower shows plain text and higher
    /// levels are wrapped in lime.
    /// </summary>
    private void LoadWeaponInBlock(
        string itemName, PurchasableWeaponViewModel equippableWeapon,
        RectTransform placeHolder,
        float scale, Vector3 visualPosition, Vector3 visualRotation,
        Text nameLabel, Text priceLabel,
        Text shotCountLabel, Text chargeTimeLabel, Text damageLabel, Button itemUpgradeButton,
        Text outlineText = null, Image outlineImage = null, Button buyButton = null)
    {
        LoadItemInBlock(itemName, equippableWeapon, placeHolder, scale, visualPosition, visualRotation, nameLabel, priceLabel, itemUpgradeButton,
            outlineText, outlineImage, buyButton);

        if (equippableWeapon != null)
        {
            var weaponModel = equippableWeapon.Weapon.WeaponModel;
            // Shot count is printed without formatting, e.g. 3 or "<color=lime>4</color>".
            shotCountLabel.text = equippableWeapon.Level <= 1
                ? weaponModel.CalculateUpgradedShotsPerFire(equippableWeapon.Level).ToString()
                : string.Format("<color=lime>{0}</color>", weaponModel.CalculateUpgradedShotsPerFire(equippableWeapon.Level));

            var calculateUpgradedCoolDownTime = weaponModel.CalculateUpgradedCoolDownTime(equippableWeapon.Level);
            // The "s" in "0.##s" is printed as a literal, so 1.5 becomes "1.5s" and 2 becomes
            // "2s".
            chargeTimeLabel.text = equippableWeapon.Level <= 1
                ? calculateUpgradedCoolDownTime.ToString("0.##s")
                : string.Format("<color=lime>{0:0.##s}</color>", calculateUpgradedCoolDownTime);

            // Damage is shown times 10 with the "##,###.##" format, e.g. 12.5 becomes "125" and
            // 123.45 becomes "1,234.5". A zero prints as an empty string because the format has no
            // 0 placeholder.
            var calculateUpgradedDamage = weaponModel.CalculateUpgradedDamage(equippableWeapon.Level) * 10;
            damageLabel.text = equippableWeapon.Level <= 1
                ? calculateUpgradedDamage.ToString("##,###.##")
                : string.Format("<color=lime>{0:##,###.##}</color>", calculateUpgradedDamage);
        }
        else
        {
            // A null weapon blanks all three stat labels; LoadItemInBlock has already cleared the
            // shared parts.
            shotCountLabel.text = string.Empty;
            chargeTimeLabel.text = string.Empty;
            damageLabel.text = string.Empty;
        }
    }
    
    /// <summary>
    /// Shared block loader. Name and price are set at once, then a game-data callback switches
    /// between the locked and available states, and finally the block's 3D preview is reused or
    /// replaced. The optional controls are null-checked, so blocks without an outline or buy button
    /// work too.
    /// </summary>
    private void LoadItemInBlock(
        string itemName, PurchasableItemViewModel item,
        RectTransform placeHolder,
        float scale, Vector3 visualPosition, Vector3 visualRotation,
        Text nameLabel, Text priceLabel, Button upgradeButton,
        Text outlineText = null, Image outlineImage = null, Button buyButton = null)
    {
        if (item != null)
        {
            nameLabel.text = item.ItemName;
            priceLabel.text = item.Price;
            priceLabel.transform.parent.gameObject.SetActive(true);
            ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
            {
                bool isLackCurrency;
                bool isNeedFacebook;
                // A non-empty message puts the block into the locked state; the two out flags pick
                // the outline colour.
                var lockedMessage = PurchasableItemView.GetLockedMessage(item, gameData, out isLackCurrency, out isNeedFacebook);
                if (!string.IsNullOrEmpty(lockedMessage))
                {
                    // Clearing the price text here also hides the price row through the visibility
                    // check at the end of this callback.
                    priceLabel.text = null;
                    if (outlineText)
                    {
                        outlineText.text = "Requires:\n" + lockedMessage;
                    }
                    // The outline is only touched when both its text and its image exist, because
                    // its parent is shown through the image.
                    if (outlineImage && outlineText)
                    {
                        outlineImage.transform.parent.gameObject.SetActive(true);
                        outlineImage.color = !isLackCurrency && !isNeedFacebook ? LockedTextColor : FacebookTextColor;
                        outlineText.color = !isLackCurrency && !isNeedFacebook ? LockedTextColor : FacebookTextColor;
                    }

                    if (buyButton)
                    {
                        buyButton.gameObject.SetActive(false);
                    }

                    if (upgradeButton)
                    {
                        upgradeButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    priceLabel.text = item.Price;
                    
                    if (outlineImage && outlineText)
                    {
                        outlineImage.transform.parent.gameObject.SetActive(false);
                    }

                    if (upgradeButton)
                    {
                        // Upgrade is offered only for a purchased item below
                        // gameData.UpgradeCount. For example, with UpgradeCount 5, a purchased
                        // item at level 5 shows no upgrade button.
                        upgradeButton.gameObject.SetActive(item.IsPurchased && item.Level < gameData.UpgradeCount);
                    }

                    if (buyButton)
                    {
                        // The buy button is shown only while the item is not yet purchased.
                        buyButton.gameObject.SetActive(!item.IsPurchased);
                    }
                }
                // The price row is shown only when there is price text and the item is below the
                // maximum level, so both a locked item and a fully upgraded item hide it.
                priceLabel.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(priceLabel.text) && item.Level < gameData.UpgradeCount);
            });

            // The current preview is kept when it is live, active and named ItemId + "3D";
            // otherwise the pooled object with that name is fetched and placed.
            GameObject visualObject = visuals.ContainsKey(itemName) ? visuals[itemName] : null;
            if (!visualObject || !visualObject.activeSelf || visualObject.name != item.ItemId + "3D")
            {
                GameObject loaded = ObjectPooler.Instance.InstantiateOrGetPooledObject(item.ItemId + "3D");
                OnItemVisualLoaded(itemName, loaded, placeHolder, scale, visualPosition, visualRotation);
            }
        }
        else
        {
            // A null item shows "N/A", hides the price, outline and buttons, destroys everything
            // under the preview placeholder, and forgets the block's preview entry.
            nameLabel.text = "N/A";
            priceLabel.transform.parent.gameObject.SetActive(false);
            if (outlineImage && outlineText)
            {
                outlineImage.transform.parent.gameObject.SetActive(false);
            }
            if (buyButton)
            {
                buyButton.gameObject.SetActive(false);
            }
            if (upgradeButton)
            {
                upgradeButton.gameObject.SetActive(false);
            }
            foreach (var child in placeHolder.gameObject.GetChildrenObjets())
            {
                Destroy(child);
            }
            visuals.Remove(itemName);
        }
    }

    /// <summary>
    /// Stores one preview per block key. The old preview goes back to the pool and is removed
    /// first, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    protected virtual void OnItemVisualLoaded(
        string itemName, GameObject loadedVisual,
        RectTransform placeHolder,
        float scale, Vector3 visualPosition, Vector3 visualRotation)
    {
        if (visuals.ContainsKey(itemName))
        {
            ObjectPooler.Instance.PoolObject(visuals[itemName]);
            visuals.Remove(itemName);
        }

        visuals.Add(itemName, loadedVisual);
        Transform visualTransform = loadedVisual.transform;
        // worldPositionStays is false, so the position set next is relative to the placeholder.
        visualTransform.transform.SetParent(placeHolder, false);
        visualTransform.localPosition = visualPosition;
        visualTransform.localScale = Vector3.one * 200 * scale;
        // eulerAngles sets world rotation, not rotation relative to the placeholder.
        visualTransform.eulerAngles = visualRotation;
        
        // An existing AutoRotation on a pooled preview is reused, so repeated loads never add a
        // second one. It spins the preview about the up axis.
        var autoRotation = visualTransform.GetComponent<AutoRotation>();
        if (!autoRotation)
        {
            autoRotation = visualTransform.gameObject.AddComponent<AutoRotation>();
        }
        autoRotation.Speed = PurchasableItemView.ROTATION_SPEED;
        autoRotation.Rotation = Vector3.up;
    }

    /// <summary>
    /// Selecting a slot opens only the consumables panel; a null slot closes all panels.
    /// </summary>
    public override void SelectedWeaponSlotChanged(SlotViewModel weaponSlot)
    {
        base.SelectedWeaponSlotChanged(weaponSlot);
        ToggleContainers(false, false, weaponSlot != null);
    }

    /// <summary>
    /// After the command runs, the panel state is re-derived from the view model's current selected
    /// slot.
    /// </summary>
    public override void SelectSlotExecuted()
    {
        base.SelectSlotExecuted();
        SelectedWeaponSlotChanged(ShipCustomization.SelectedWeaponSlot);
    }

    /// <summary>
    /// Putting a consumable in a slot closes every panel, which also refreshes the "IN USE"
    /// markers.
    /// </summary>
    public override void PutConsumableInSlotExecuted()
    {
        base.PutConsumableInSlotExecuted();
        HideALL();
    }

    public override void EquipWeaponExecuted()
    {
        base.EquipWeaponExecuted();
        HideALL();
    }

    public override void EquipShipExecuted()
    {
        base.EquipShipExecuted();
        HideALL();
    }

    /// <summary>
    /// After game data is available, subscribes once to the JoystickManager's OnSelected event,
    /// guarded by isSelectedListenerAttached, which OnDestroy checks to unsubscribe. When
    /// ThisObvador's cross-event counter is 0, it shows the cross-promotion pop-up and resets the
    /// counter from gameData.CrossEventCount.
    /// </summary>
    public override void LoadPlayerCustomizationExecuted()
    {
        base.LoadPlayerCustomizationExecuted();
        ThisObvador.Instance.DoWhenGotGameData(this, _ =>
        {
            if (!isSelectedListenerAttached)
            {
                ValdaRix.Singletons.UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
                {
                    joyManager.OnSelected += OnItemSelected;
                    isSelectedListenerAttached = true;
                });
            }

            ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
            {
                if (ThisObvador.Instance.CurrentCrossEventCount == 0)
                {
                    FireLinerCrossPromotionPopUp.ShowOtherGames();
                    ThisObvador.Instance.CurrentCrossEventCount = gameData.CrossEventCount;
                }
            });
        });
    }

    /// <summary>
    /// Redraws the equipped-weapon block from the current view model value, so new stats and button
    /// visibility appear after an upgrade.
    /// </summary>
    public override void UpgradeWeaponExecuted()
    {
        base.UpgradeWeaponExecuted();
        EquippedWeaponChanged(ShipCustomization.EquippedWeapon);
    }

    /// <summary>
    /// Redraws the next-ship block after a purchase so its buy and upgrade buttons match the new
    /// state.
    /// </summary>
    public override void BuyNextShipExecuted()
    {
        base.BuyNextShipExecuted();
        NextShipChanged(ShipCustomization.NextShip);
    }

	/// <summary>
	/// Re-runs EquippedShipChanged with the same ship. Because the item ID is unchanged, the view
	/// is reused and only its data and labels are refreshed.
	/// </summary>
	public override void UpgradeShipExecuted()
	{
		base.UpgradeShipExecuted();
        EquippedShipChanged(ShipCustomization.EquippedShip);
	}

    /// <summary>
    /// Redraws the next-weapon block after a purchase.
    /// </summary>
    public override void BuyNextWeaponExecuted()
	{
		base.BuyNextWeaponExecuted();
        NextWeaponChanged(ShipCustomization.NextWeapon);
    }

    /// <summary>
    /// Once game data is available, subscribes the balance label to currency changes and draws the
    /// current balance straight away.
    /// </summary>
    public override void Start()
    {
        base.Start();
        ThisObvador.Instance.DoWhenGotGameData(this, _ =>
        {
            ThisObvador.Instance.SubscribeToCurrencyChange(BalanceLabel, UpdateCurrencyLabel);
            UpdateCurrencyLabel();
        });
    }

    /// <summary>
    /// Every time the screen is enabled, all panels start collapsed and main-screen navigation is
    /// restored.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if (isActiveAndEnabled)
        {
            HideALL();
        }
    }

    /// <summary>
    /// Views without a buy button are left alone.
    /// </summary>
    private void SetViewNavigation(PurchasableItemView view, bool value)
    {
        if (view.BuyButton)
        {
            view.BuyButton.SetNavigation(value);
        }
    }

    /// <summary>
    /// Includes inactive children. Every particle GameObject is activated and only emission is
    /// toggled, so already emitted particles finish instead of vanishing.
    /// </summary>
    private void SetParticleEmission(Component animator, bool isEmit)
    {
        var allParticles = animator.GetComponentsInChildren<ParticleSystem>(true);
        if (allParticles.Length > 0)
        {
            var allSystems =
                allParticles.Where(system => system && system.gameObject);
            foreach (var particleSystem in allSystems)
            {
                var particleGameObject = particleSystem.gameObject;
                particleGameObject.SetActive(true);
                particleSystem.enableEmission = isEmit;
            }
        }
    }

    /// <summary>
    /// Shows the balance with group separators and no decimals in the current culture, e.g. 12345
    /// becomes "12,345".
    /// </summary>
    private void UpdateCurrencyLabel()
    {
        if (BalanceLabel)
        {
            BalanceLabel.text = ThisObvador.Instance.CurrencyBalance.ToString("N0");
        }
    }

    /// <summary>
    /// Callers pass at most one true flag. In order, it updates the consumable markers, sets the
    /// three animators and their back buttons, and switches panel item navigation. Then, if a panel
    /// is open, it blocks main-screen navigation, becomes the back-button handler and remembers the
    /// current selection; otherwise it reverses those steps. The equipped ship's particles emit
    /// only when every panel is closed.
    /// </summary>
    private void ToggleContainers(bool isWeaponSelect, bool isShipSelect, bool isConsumableSelect)
    {
        // The "IN USE" markers are refreshed first, so the consumables panel opens with the
        // current slot contents.
        HideUsedConsumables();

        SetContainerAnimatorState(WeaponsAnimator, isWeaponSelect);
        SetContainerAnimatorState(ShipsAnimator, isShipSelect);
        SetContainerAnimatorState(ConsumablesAnimator, isConsumableSelect);
        
        ShipsBackButton.SetNavigation(isShipSelect);
        WeaponsBackButton.SetNavigation(isWeaponSelect);
        ConsumablesBackButton.SetNavigation(isConsumableSelect);

        IsWeaponsNavigatable = isWeaponSelect;
        IsShipsNavigatable = isShipSelect;
        IsConsumablesNavigatable = isConsumableSelect;

        if (isWeaponSelect || isShipSelect || isConsumableSelect)
        {
            BalanceButton.SetNavigation(false);
            ShopBackButton.SetNavigation(false);
            foreach (var weaponSlotButton in slotViews.SelectMany(slotView => slotView.GetComponentsInChildren<Button>()))
            {
                weaponSlotButton.SetNavigation(false);
            }

            if (purchasableShipView)
            {
                foreach (var shipButtons in purchasableShipView.GetComponentsInChildren<Button>())
                {
                    shipButtons.SetNavigation(false);
                }
            }

            BackButtonManager.Instance.SetActiveBackButtonHandler(this);
            // Records the selection from when the panel opened, for SelectPreviousButton to
            // restore. Opening another panel overwrites it.
            previouslySelected = EventSystem.current.currentSelectedGameObject;
        }
        else
        {
            BalanceButton.SetNavigation();
            ShopBackButton.SetNavigation();

            foreach (var weaponSlotButton in slotViews.SelectMany(weaponSlotView => weaponSlotView.GetComponentsInChildren<Button>()))
            {
                weaponSlotButton.SetNavigation();
            }

            if (purchasableShipView)
            {
                foreach (var shipButtons in purchasableShipView.GetComponentsInChildren<Button>())
                {
                    shipButtons.SetNavigation();
                }
            }

            // Closing all panels gives back-button handling back to whatever BackButtonManager
            // falls back to.
            BackButtonManager.Instance.RemoveActiveBackButtonHandler(this);
        }
        if (purchasableShipView)
        {
            SetParticleEmission(purchasableShipView, !isWeaponSelect && !isShipSelect && !isConsumableSelect);
        }
    }

    /// <summary>
    /// A consumable is marked "IN USE" and made non-interactable if any slot holds a consumable
    /// with the same ItemId. With no slot views, All returns true and every consumable stays
    /// "SELECT".
    /// </summary>
    private void HideUsedConsumables()
    {
        foreach (var consumableView in consumableViews)
        {
            var canUse = slotViews.All(s =>
            {
                return s.Slot.Consumable == null || s.Slot.Consumable.ItemId != consumableView.PurchasableItem.ItemId;
            });
            
            if (canUse)
            {
                consumableView.ButtonText.text = "SELECT";
                consumableView.ButtonText.color = consumableView.NormalTextColor;
                consumableView.OutlineColor = Color.clear;
                consumableView.IsBuyButtonInteractable = true;
            }
            else
            {
                consumableView.ButtonText.text = "IN USE";
                consumableView.ButtonText.color = consumableView.OwnedTextColor;
                consumableView.OutlineColor = consumableView.OwnedTextColor;
                consumableView.IsBuyButtonInteractable = false;
            }
        }
    }

    /// <summary>
    /// The bool is written only when the animator is active and the value differs, so a panel that
    /// is already expanded or collapsed is not sent to its animation again. Particles are set every
    /// time.
    /// </summary>
    private void SetContainerAnimatorState(Animator animator, bool isMaximize)
    {
        if (animator)
        {
            if (animator.isActiveAndEnabled && animator.GetBool(ANIMATOR_TRIGGER_IS_MAXIMIZED) != isMaximize)
            {
                animator.SetBool(ANIMATOR_TRIGGER_IS_MAXIMIZED, isMaximize);
            }
            SetParticleEmission(animator, isMaximize);
        }
    }

    /// <summary>
    /// Handler for the joystick manager's selection event. While this screen is active, it scrolls
    /// to the item view that contains the newly selected object.
    /// </summary>
    private void OnItemSelected(GameObject selectedGameObject)
    {
        if (gameObject.activeSelf)
        {
            var purchasableItemView = selectedGameObject.GetComponentInParent<PurchasableItemView>();
            if (purchasableItemView)
            {
                ScrollToItem(purchasableItemView.GetComponent<RectTransform>());
            }
        }
    }

    /// <summary>
    /// Waits one frame and re-checks that the screen is still active before scrolling. Any running
    /// scroll is stopped so only one scroll coroutine runs at a time.
    /// </summary>
    private void ScrollToItem(RectTransform itemTransform)
    {
        if (gameObject && gameObject.activeSelf && isActiveAndEnabled)
        {
            this.WaitFrameAndDo(() =>
            {
                if (gameObject && gameObject.activeSelf && isActiveAndEnabled)
                {
                    var container = itemTransform.parent.GetComponent<RectTransform>();
                    var parentScroll = container.GetComponentInParent<ScrollRect>();
                    if (parentScroll)
                    {
                        if (scrollCoroutine != null)
                        {
                            StopCoroutine(scrollCoroutine);
                        }
                        
                        // The target is the item's sibling index over the last index: in 5 items,
                        // index 2 gives 2/4 = 0.5. With one child the divisor is clamped to 1, so
                        // the result is 0.
                        float normalized = (float)itemTransform.GetSiblingIndex() / Mathf.Max(container.childCount - 1, 1);
                        scrollCoroutine = StartCoroutine(parentScroll.SmoothScrollTo(normalized, ScrollSpeed, ScrollThreashold));
                    }
                }
            });
        }
    }

    /// <summary>
    /// The scroll coroutine that is running, kept so that a new scroll can stop it.
    /// </summary>
    private Coroutine scrollCoroutine;
    /// <summary>
    /// Set inside LoadPlayerCustomizationExecuted's callback once the OnSelected handler is
    /// attached.
    /// </summary>
    private bool isSelectedListenerAttached = false;

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The joystick manager's selection no longer reaches a destroyed view.
        if (isSelectedListenerAttached)
        {
            ValdaRix.Singletons.UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager => joyManager.OnSelected -= OnItemSelected);
        }
    }

    /// <summary>
    /// Called through the back-button manager while a panel is open; collapsing all panels also
    /// unregisters this handler.
    /// </summary>
    public void HandleBackButton()
    {
        HideALL();
    }



    /// <summary>
    /// Picks the first item view under this screen, other than the equipped ship view, whose buy
    /// button navigation mode is not None. It selects that buy button and scrolls to it, but only
    /// when joysticks exist and are configured.
    /// </summary>
    public void SelectFirstAvailalbeItem()
    {
        var purchasableItem = GetComponentsInChildren<PurchasableItemView>().FirstOrDefault(p => !(p is CustomizableShipView) && p.BuyButton.navigation.mode != Navigation.Mode.None);
        if (purchasableItem && JoystickManager.AreJoysticksExistAndConfigured)
        {
            ValdaRix.Singletons.UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
            {
                joyManager.Select(purchasableItem.BuyButton.gameObject);
                ScrollToItem(purchasableItem.GetComponent<RectTransform>());
            });
        }
    }
    /// <summary>
    /// After the ships panel was opened with ShowShips, focus returns to the equipped ship's buy
    /// button; otherwise it returns to the selection recorded by ToggleContainers. The ship flag is
    /// cleared in both cases.
    /// </summary>
    public void SelectPreviousButton()
    {
        if (didSelectShip)
        {
            previouslySelected = purchasableShipView.BuyButton.gameObject;
        }

        if (previouslySelected && JoystickManager.AreJoysticksExistAndConfigured)
        {
            ValdaRix.Singletons.UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
            {
                joyManager.Select(previouslySelected);
            });
        }
        didSelectShip = false;
    }
    public void OnShowAnimationEnd()
    {
    }
    /// <summary>
    /// Opens only the weapons panel.
    /// </summary>
    public void ShowWeapons()
    {
        ToggleContainers(true, false, false);
    }
    /// <summary>
    /// Marks that the ships panel was opened from here, so SelectPreviousButton later returns focus
    /// to the ship.
    /// </summary>
    public void ShowShips()
    {
        didSelectShip = true;
        ToggleContainers(false, true, false);
    }
    /// <summary>
    /// Closes every panel and restores main-screen navigation.
    /// </summary>
    public void HideALL()
    {
        ToggleContainers(false, false, false);
    }
    /// <summary>
    /// These four pass the equipped or next weapon or ship from the view model to the base class's
    /// upgrade commands.
    /// </summary>
    public void UpgradeEquippedWeapon()
    {
        ExecuteUpgradeWeapon(ShipCustomization.EquippedWeapon);
    }
    public void UpgradeNextWeapon()
    {
        ExecuteUpgradeWeapon(ShipCustomization.NextWeapon);
    }
    public void UpgradeEquippedShip()
    {
        ExecuteUpgradeShip(ShipCustomization.EquippedShip);
    }
    public void UpgradeNextShip()
    {
        ExecuteUpgradeShip(ShipCustomization.NextShip);
    }

    /// <summary>
    /// These four open the shop on the matching ShopStage through the base class's open-shop
    /// command.
    /// </summary>
    public void ShopForWeapons()
    {
        ExecuteOpenShop(ShopStage.Weapons);
    }

    public void ShopForShips()
    {
        ExecuteOpenShop(ShopStage.Ships);
    }

    public void ShopForConsumables()
    {
        ExecuteOpenShop(ShopStage.Consumables);
    }

    public void ShopForCrystals()
    {
        ExecuteOpenShop(ShopStage.Currency);
    }
}

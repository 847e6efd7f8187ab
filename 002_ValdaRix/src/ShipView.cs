/*
 * Unity views that turn view-model changes into visuals for ships, the shop, shots, consumable
 * slots, platform sign-in and stage loading. ShipView scales a pooled health-bar sprite to the
 * ratio of health to max health, either at once or over several frames in a coroutine, and swaps
 * in a pooled view for each new weapon. ShopRootView shows one container per shop stage and widens
 * each horizontal container as items are added. It also scrolls to whichever item the joystick
 * manager selects. ShotView moves a shot each frame and returns it to the pool when it hits a
 * border or a target. SlotGuiView shows or hides slot panels from availability and the bound
 * consumable, and rebinds to that consumable's price and amount.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ValdaRix.Messaging;
using UnityEngine.Serialization;
using ValdaRix;
using ValdaRix.Extensions;
using ValdaRix.MVVM;
using ValdaRix.Singletons;

public class ShipView : ShipViewViewBase {
    /// <summary>
    /// The running smoothing coroutine is kept so the next health change can stop it first; two
    /// coroutines would otherwise lerp the same scale against each other.
    /// </summary>
    protected Coroutine healthCoroutine;
    /// <summary>
    /// A change in health or max health larger than this is animated; a smaller one snaps the bar
    /// straight to its new width.
    /// </summary>
    public float HealthSmoothThreshold = 1f;
    protected Transform healthBarTransform;
    protected ViewBase weaponView;
    protected SpriteRenderer healthBar;
    /// <summary>
    /// The value -1 means the bar's original x scale has not been captured yet. SetHealthBarWidth
    /// records it on first use as the full-health width.
    /// </summary>
    protected float initialHealthBarScaleX = -1;

    public SpriteRenderer HealthBar {
        get {
            if (!healthBar) {
                // The bar is fetched from the pool under the key "HealthBar" on first access. It
                // is parented without keeping world position, so its prefab-local placement holds.
                // The renderer may sit on a child object.
                var healthBarGo = ObjectPooler.Instance.InstantiateOrGetPooledObject("HealthBar");
                healthBarGo.transform.SetParent(transform, false);
                healthBar = healthBarGo.GetComponentInChildren<SpriteRenderer>();
            }
            return healthBar;
        }
    }



    public override ViewBase CreateSlotsView(SlotViewModel weaponSlot) {
        // The container is created once, on the first slot, and each slot view is pooled under the
        // key "SlotView".
        if (!_SlotsContainer) {
            _SlotsContainer = new GameObject("SlotContainer").transform;
            _SlotsContainer.SetParent(transform, false);
        }
        return _SlotsContainer.InstantiateViewOrGetFromPool("SlotView", weaponSlot);
    }

    public override void OnEnable() {
        base.OnEnable();
        // Health changes are skipped while the view is inactive, so enabling catches the bar up
        // with the current values.
        SmoothUpdateHealth();
    }

    public override void HealthChanged(float newHealth) {
        // Zero or negative health leaves the bar at its last width; only a positive value with the
        // view active triggers a refresh.
        if (newHealth > 0 && isActiveAndEnabled) {
            SmoothUpdateHealth();
        }
    }
    
    public override void MaxHealthChanged(float newMaxHealth) {
        if (newMaxHealth > 0 && isActiveAndEnabled) {
            SmoothUpdateHealth();
        }
    }

    public override void WeaponChanged(WeaponViewModel weapon) {
        base.WeaponChanged(weapon);
        // The old view is pooled under its own object's name, the previous weapon's; the new
        // weapon may be null.
        if (weaponView && weaponView.gameObject) {
            ObjectPooler.Instance.PoolObject(weaponView.gameObject);
        }
        if (weapon != null) {
            // The pool key is the weapon's name, and the view is parented directly to the ship.
            weaponView = transform.InstantiateViewOrGetFromPool(weapon.WeaponModel.WeaponName, weapon);
        }
    }

    private void SmoothUpdateHealth() {
        if (HealthBar) {
            if (healthCoroutine != null) {
                StopCoroutine(healthCoroutine);
            }
            // LastValue is the property's previous value and is null before any change. It is read
            // as 0, so the first real value counts as a change from zero. Example: threshold 1,
            // previous 100, now 97 gives a difference of 3, so the change animates; 100 to 99.5
            // snaps.
            var previousHealth = Ship.HealthProperty.LastValue == null ? 0 : (float) Ship.HealthProperty.LastValue;
            var previousMaxHealth = Ship.MaxHealthProperty.LastValue == null ? 0 : (float) Ship.MaxHealthProperty.LastValue;
            if (System.Math.Abs(previousHealth - Ship.Health) > HealthSmoothThreshold || System.Math.Abs(previousMaxHealth - Ship.MaxHealth) > HealthSmoothThreshold) {
                healthCoroutine = StartCoroutine(UpdateHealthBar(previousHealth, previousMaxHealth));
            } else {
                SetHealthBarWidth(0);
            }
        }
    }

    /// <summary>
    /// Each pass lerps the bar toward the current target once and then waits for the end of the
    /// frame. The loop exits only when the ship's current health and max health both equal the
    /// values captured at the start; otherwise it keeps running until a later SmoothUpdateHealth
    /// call stops it.
    /// </summary>
    protected IEnumerator UpdateHealthBar(float previousHealth, float previousMaxHealth) {
        do {
            SetHealthBarWidth(4);
            yield return new WaitForEndOfFrame();
        } while(System.Math.Abs(previousHealth - Ship.Health) > 0 || System.Math.Abs(previousMaxHealth - Ship.MaxHealth) > 0);
    }

    /// <summary>
    /// A time of 0 snaps to the target. A positive time scales smoothDeltaTime into the lerp
    /// factor. Example: with 0.016 s per frame and a time of 4, each frame covers 6.4% of the
    /// remaining gap.
    /// </summary>
    private void SetHealthBarWidth(float time) {
        if (!healthBarTransform) {
            healthBarTransform = HealthBar.transform;
        }
        if (initialHealthBarScaleX < 0) {
            initialHealthBarScaleX = healthBarTransform.localScale.x;
        }
        // Max health is floored at 0.1 so a zero maximum cannot divide by zero. The ratio itself
        // is not clamped, so health above the maximum makes the bar wider than its original width.
        // Example: health 30, max 60 and an initial scale of 2 give a target of 1.
        var targetScaleX = Ship.Health / Mathf.Max(Ship.MaxHealth, 0.1f) * initialHealthBarScaleX;
        var newScale = healthBarTransform.localScale;
        newScale.x = time > 0 ? Mathf.Lerp(newScale.x, targetScaleX, Time.smoothDeltaTime * time) : targetScaleX;
        healthBarTransform.localScale = newScale;
    }
}

public class ShopRootView : ShopRootViewViewBase {
    /// <summary>
    /// Each count sets how many items fit across the visible width. The first added item divides
    /// the container's width by it to get the width of one item.
    /// </summary>
    public int CurrencyPacksOnScreen = 3;
    public int PurchasableShipsOnScreen = 3;
    public int PurchasableWeaponsOnScreen = 3;
    public int PurchasableConsumablesOnScreen = 3;
    public float ScrollSpeed = 10;
    public float ScrollThreashold = 0.001f;
    public Text BalanceLabel;

    [Header("Buttons")]
    public Font NormalFont;
    public Font SelectedFont;
    public Material NormalMaterial;
    public Material SelectedMaterial;
    public Color NormalColor;
    public Color SelectedColor;

    /// <summary>
    /// A width of 0 means it has not been measured; each is computed once, on the first item added
    /// to its list.
    /// </summary>
    private float singleShipWidth;
    private float singleWeaponWidth;
    private float singleConsumableWidth;
    private float singleCurrencyPackWidth;

    private RectTransform shipsContainerRect;
    private RectTransform weaponsContainerRect;
    private RectTransform consumablesContainerRect;
    private RectTransform currencyPackContainerRect;

    /// <summary>
    /// This flag keeps the view from subscribing to OnSelected more than once. It is set inside the
    /// callback, so it only becomes true once a joystick manager instance is actually found.
    /// </summary>
    private bool isSelectedListenerAttached;
    private Coroutine scrollCoroutine;

    private RectTransform ShipsContainerRect { get { return shipsContainerRect ?? (shipsContainerRect = _PurchasableShipsContainer.GetComponent<RectTransform>()); } }
    private RectTransform WeaponsContainerRect { get { return weaponsContainerRect ?? (weaponsContainerRect = _PurchasbleWeaponsContainer.GetComponent<RectTransform>()); } }
    private RectTransform ConsumablesContainerRect { get { return consumablesContainerRect ?? (consumablesContainerRect = _PurchasableConsumablesContainer.GetComponent<RectTransform>()); } }
    private RectTransform CurrencyPackContainerRect { get { return currencyPackContainerRect ?? (currencyPackContainerRect = _CurrencyItemsContainer.GetComponent<RectTransform>()); } }
    
    public override void Start() {
        base.Start();

        // Subscription waits until game data is available. After that the label refreshes on every
        // currency change and once right away.
        ThisObvador.Instance.DoWhenGotGameData(gameObject, data => {
            ThisObvador.Instance.SubscribeToCurrencyChange(BalanceLabel, UpdateCurrencyLabel);
            UpdateCurrencyLabel();
        });
    }

    public override void OnEnable() {
        base.OnEnable();
        // Every enable re-runs the store init command, and InitStoreExecuted then attaches the
        // selection listener if needed.
        if (isActiveAndEnabled) {
            ExecuteInitStore();
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        // The store is closed when this view is destroyed, pairing with the init that runs on
        // every enable; the joystick manager's selection no longer reaches it.
        ExecuteCloseStore();
        if (isSelectedListenerAttached) {
            this.DoWithSceneInstance<JoystickManager>(joyManager => joyManager.OnSelected -= OnItemSelected);
        }
    }

    private void UpdateCurrencyLabel() {
        if (BalanceLabel) {
            // "N0" gives group separators and no decimals, for example 12345 becomes "12,345" in
            // an English culture.
            BalanceLabel.text = ThisObvador.Instance.CurrencyBalance.ToString("N0");
        }
    }

    private void OnItemSelected(GameObject selectedGameObject) {
        // Selections are ignored while the shop object is inactive. Selecting any object inside a
        // PurchasableItemView scrolls to that item.
        if (gameObject.activeSelf) {
            var purchasableItemView = selectedGameObject.GetComponentInParent<PurchasableItemView>();
            if (purchasableItemView) {
                ScrollToItem(purchasableItemView.GetComponent<RectTransform>());
            }
        }
    }

    private void ScrollToItem(RectTransform itemTransform) {
        if (gameObject && gameObject.activeSelf && isActiveAndEnabled) {
            this.WaitFrameAndDo(() => {
                // The same checks run again after the one-frame wait, because the object may have
                // been deactivated or destroyed in between.
                if (gameObject && gameObject.activeSelf && isActiveAndEnabled) {
                    var container = itemTransform.parent.GetComponent<RectTransform>();
                    var scrollRect = container.GetComponentInParent<ScrollRect>();
                    if (scrollRect) {
                        if (scrollCoroutine != null) {
                            // Any scroll still in progress is stopped so only one coroutine drives
                            // the ScrollRect.
                            StopCoroutine(scrollCoroutine);
                        }
                        // The target position is the sibling index divided by the last index, with
                        // a divisor of at least 1. Example: 5 children and index 2 give 0.5; a
                        // single child gives 0.
                        var itemPosition = (float) itemTransform.GetSiblingIndex() / (Mathf.Max(container.childCount - 1, 1));
                        scrollCoroutine = StartCoroutine(scrollRect.SmoothScrollTo(itemPosition, ScrollSpeed, ScrollThreashold));
                    }
                }
            });
        }
    }

    public void ShowShips() {
        ExecuteSetShopStage(ShopStage.Ships);
    }

    public void ShowWeapons() {
        ExecuteSetShopStage(ShopStage.Weapons);
    }

    public void ShowConsumables() {
        ExecuteSetShopStage(ShopStage.Consumables);
    }
    
    public void ShowCurrency() {
        ExecuteSetShopStage(ShopStage.Currency);
    }

    public override void ShopStageChanged(ShopStage stage) {
        base.ShopStageChanged(stage);
        // Nothing is toggled unless all four containers are assigned. The parent of the matching
        // container is shown and the other three are hidden.
        if (_PurchasableShipsContainer && _PurchasbleWeaponsContainer && _PurchasableConsumablesContainer && _CurrencyItemsContainer) {
            _PurchasableShipsContainer.parent.gameObject.SetActive(stage == ShopStage.Ships);
            _PurchasbleWeaponsContainer.parent.gameObject.SetActive(stage == ShopStage.Weapons);
            _PurchasableConsumablesContainer.parent.gameObject.SetActive(stage == ShopStage.Consumables);
            _CurrencyItemsContainer.parent.gameObject.SetActive(stage == ShopStage.Currency);
        }
    }

    public override void PurchasableShipsAdded(ViewBase item) {
        base.PurchasableShipsAdded(item);
        // On the first add, the single-item width is measured and the anchors and pivot are reset.
        // After that, only the total width tracks the item count. Example: a container 900 wide
        // showing 3 makes each ship 300 wide, so 7 ships give 2100. Vector2.right leaves the
        // height delta at 0.
        if (singleShipWidth <= 0) {
            singleShipWidth = ShipsContainerRect.rect.width / PurchasableShipsOnScreen;
            ShipsContainerRect.CenterAnchorsAndPivot(0);
        }
        ShipsContainerRect.sizeDelta = Vector2.right * ShopRoot.PurchasableShips.Count * singleShipWidth;
    }

    public override void PurchasbleWeaponsAdded(ViewBase item) {
        base.PurchasbleWeaponsAdded(item);
        // The same sizing rule as for ships, applied to the weapons container.
        if (singleWeaponWidth <= 0) {
            singleWeaponWidth = WeaponsContainerRect.rect.width / PurchasableWeaponsOnScreen;
            WeaponsContainerRect.CenterAnchorsAndPivot(0);
        }
        WeaponsContainerRect.sizeDelta = Vector2.right * ShopRoot.PurchasbleWeapons.Count * singleWeaponWidth;
    }

    public override void PurchasableConsumablesAdded(ViewBase item) {
        base.PurchasableConsumablesAdded(item);
        // The same sizing rule, applied to the consumables container.
        if (singleConsumableWidth <= 0) {
            singleConsumableWidth = ConsumablesContainerRect.rect.width / PurchasableConsumablesOnScreen;
            ConsumablesContainerRect.CenterAnchorsAndPivot(0);
        }
        ConsumablesContainerRect.sizeDelta = Vector2.right * ShopRoot.PurchasableConsumables.Count * singleConsumableWidth;
    }
    
    public override void CurrencyItemsAdded(ViewBase currencyItem) {
        base.CurrencyItemsAdded(currencyItem);
        // The same sizing rule, applied to the currency packs container.
        if (singleCurrencyPackWidth <= 0) {
            singleCurrencyPackWidth = CurrencyPackContainerRect.rect.width / CurrencyPacksOnScreen;
            CurrencyPackContainerRect.CenterAnchorsAndPivot(0);
        }
        CurrencyPackContainerRect.sizeDelta = Vector2.right * ShopRoot.CurrencyItems.Count * singleCurrencyPackWidth;
    }

    public override void InitStoreExecuted() {
        base.InitStoreExecuted();
        // The listener is attached after the first successful store init only; OnDestroy removes
        // it again.
        if (!isSelectedListenerAttached) {
            this.DoWithSceneInstance<JoystickManager>(joyManager => {
                joyManager.OnSelected += OnItemSelected;
                isSelectedListenerAttached = true;
            });
        }   
    }
}

public class ShotView : ShotViewViewBase {
    public const float SHOT_DAMAGE_MODIFIER = 0.1f;
    public TargeterView Shooter;
    public Transform ThisTransform;
    public Vector3 ShotSpeed;
    public float ShotWidth = 0.25f;
    public float ExplosionScale = 1f;

    public override void Update() {
        base.Update();
        // Movement is in world space, at ShotSpeed units per second scaled by smoothDeltaTime.
        ThisTransform.position += ShotSpeed*Time.smoothDeltaTime;
    }

    private void ActivatePoolByTime() {
        // A non-positive AutoDestroyTime means the shot is never pooled on a timer. The activity
        // check repeats when the timer fires, because the shot may already have been pooled.
        if (gameObject && gameObject.activeSelf && Shot.AutoDestroyTime > 0) {
            this.WaitAndDo(Shot.AutoDestroyTime, () => {
                if (gameObject && gameObject.activeSelf) {
                    ObjectPooler.Instance.PoolObject(gameObject);
                }
            });
        }
    }

    public void OnCollisionEnter(Collision collision) {
        // Physical collisions resolve to the main collision object, while triggers use the
        // collider's own transform.
        OnCollision(collision.GetMainCollisionObject());
    }

    public void OnTriggerEnter(Collider other) {
        OnCollision(other.transform);
    }

    private void OnCollision(Transform mainCollider) {
        // A border hit pools the shot at once. A hit on its own shooter, or on anything without a
        // TargeterView above it, is ignored.
        if (mainCollider.HasTag(GameTag.Border)) {
            ObjectPooler.Instance.PoolObject(gameObject);
        } else {
            var collisionTargeter = mainCollider.GetComponentInParent<TargeterView>();
            if (collisionTargeter && collisionTargeter != Shooter) {
                var collisionReactor = collisionTargeter.GetComponent<IOverrideCollisions>();
                // Effects appear 0.5 units from the hit object toward the shot, or at the shot
                // itself if it is closer than that.
                var sparksPosition = Vector3.MoveTowards(mainCollider.position, ThisTransform.position, 0.5f);
                // There is an explosion unless the target has an IOverrideCollisions that reports
                // the hit as handled; in that case it shows sparks instead.
                if (collisionReactor == null || !collisionReactor.HandleCollision(mainCollider)) {
                    sparksPosition.CreateExplosionHere(ExplosionScale);
                } else {
                    sparksPosition.CreateSparksHere();
                }
                if (Shot.IsDestroyedOnHit) {
                    ObjectPooler.Instance.PoolObject(gameObject);
                } else {
                    // A shot that survives a hit keeps flying, and each such hit schedules another
                    // timed return to the pool.
                    ActivatePoolByTime();
                }
            }
        }
    }
}

public class SlotGuiView : SlotGuiViewViewBase {
    public Text NameLabel;
    public Text SlotPriceLabel;
    public Text ConsumablePriceLabel;
    public Text AmountLabel;
    public Image IconImage;
    public Button BuySlotButton;
    public Button PutConsumableButton;
    public Button ChangeConsumableButton;
    public RectTransform BuySlotRect;
    public RectTransform EmptySlotRect;
    public RectTransform SlotContentRect;
    public Button AddConsumableButton;

    /// <summary>
    /// These bindings follow the current consumable's price and amount. They are disposed when the
    /// consumable changes so the old consumable no longer refreshes this view.
    /// </summary>
    private IDisposable bindPrice;
    private IDisposable bindAmount;

    public override void Start() {
        base.Start();
        // Each button runs its command and, through the extra listener, plays the click sound.
        // Start runs once per component, so re-enabling does not add the listeners again.
        BuySlotButton.onClick.AddListener(ExecuteBuy);
        PutConsumableButton.onClick.AddListener(ExecuteSelect);
        ChangeConsumableButton.onClick.AddListener(ExecuteSelect);
        AddConsumableButton.onClick.AddListener(ExecuteAddConsumable);
        //soundAdapter
        UnityEngine.Events.UnityAction soundFunc = () => AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Click);
        BuySlotButton.onClick.AddListener(soundFunc);
        PutConsumableButton.onClick.AddListener(soundFunc);
        ChangeConsumableButton.onClick.AddListener(soundFunc);
        AddConsumableButton.onClick.AddListener(soundFunc);
    }

    public override void OnEnable() {
        base.OnEnable();
        if (isActiveAndEnabled) {
            UpdateVisibility();
        }
    }

    public override void IsAvailableChanged(bool isAvailable) {
        base.IsAvailableChanged(isAvailable);
        UpdateVisibility();
    }

    public override void PriceChanged(int value) {
        base.PriceChanged(value);
        UpdateVisibility();
    }

    public void UpdateVisibility() {
        // There are three states. An unavailable slot shows the buy panel and slot price. An
        // available empty slot shows the empty panel. A slot with a consumable shows the content,
        // add button, amount and consumable price.
        BuySlotRect.gameObject.SetActive(!Slot.IsAvailable);
        EmptySlotRect.gameObject.SetActive(Slot.IsAvailable && Slot.Consumable == null);
        SlotContentRect.gameObject.SetActive(Slot.Consumable != null);
        AddConsumableButton.gameObject.SetActive(Slot.Consumable != null);
        AmountLabel.transform.parent.gameObject.SetActive(Slot.Consumable != null);
        SlotPriceLabel.transform.parent.gameObject.SetActive(!Slot.IsAvailable);
        ConsumablePriceLabel.transform.parent.gameObject.SetActive(Slot.Consumable != null);

        if (Slot.Consumable != null) {
            NameLabel.text = Slot.Consumable.ItemName;
            ConsumablePriceLabel.text = string.Format("{0:N0}", Slot.Consumable.PriceAmount);
            // The sprite is loaded from Resources using the item id as its path.
            IconImage.sprite = Resources.Load<Sprite>(Slot.Consumable.ItemId);
            IconImage.SetA(1); //unhide
            AmountLabel.text = Slot.Consumable.Amount.ToString("N0");
        } else if (!Slot.IsAvailable) {
            SlotPriceLabel.text = Slot.Price.ToString("N0");
        }
    }

    public override void ConsumableChanged(PurchasableConsumableViewModel consumable) {
        base.ConsumableChanged(consumable);
        if (bindPrice != null) {
            bindPrice.Dispose();
        }
        if (bindAmount != null) {
            bindAmount.Dispose();
        }
        if (consumable != null) {
            // DisposeWith ties each binding's lifetime to the consumable as well as to the next
            // change.
            bindPrice = this.BindProperty(consumable, consumable.PriceProperty, _ => UpdateVisibility()).DisposeWith(consumable);
            bindAmount = this.BindProperty(consumable, consumable.AmountProperty, _ => UpdateVisibility()).DisposeWith(consumable);
        }
        // Visibility refreshes even when the consumable is null, so the content panels are hidden.
        UpdateVisibility();
    }
}

public class SlotView : SlotViewViewBase {
}

public class SlowDownView : SlowDownViewViewBase {
}

public class SocialPlatformLoadingView : SocialPlatformLoadingViewViewBase {
    public Text LoadingText;

    public override void Start() {
        base.Start();

        LoadingText.text = "Signing in to Google Play Games";
    }
}

public class SocialPlatformRootView : SocialPlatformRootViewViewBase {
    public Button LootsieButton;

    public void TryToSignIn() {
        // Sign-in runs only when the platform's local user is not already authenticated.
        if (!Social.localUser.authenticated) {
            ExecuteSignIn();
        }
    }

    public override void Start() {
        base.Start();

        // The rewards SDK is initialized only when no configured joysticks are present.
        if(!JoystickManager.AreJoysticksExistAndConfigured)
            Lootsie.init("YOUR_LOOTSIE_APP_KEY", gameObject);
    }

    protected void onGetSettingsSuccess(string message)

    {

        // The rewards button is shown and wired to the rewards page only when the SDK reports
        // itself enabled; otherwise it stays hidden.
        if(Lootsie.instance.getSdkEnabled()){
            LootsieButton.onClick.AddListener(Lootsie.ShowRewardsPage);
            LootsieButton.gameObject.SetActive(true);
        }

        else{
            LootsieButton.gameObject.SetActive(false);
        }
    }
}

public class SpeedUpView : SpeedUpViewViewBase {
}

public class StageLoadView : StageLoadViewViewBase {
    public RectTransform LoadingObject;

    public override void IsBetweenStagesChanged(bool value) {
        base.IsBetweenStagesChanged(value);
        // The loading object is visible exactly while the game is between stages, if it has been
        // assigned.
        if (LoadingObject) {
            LoadingObject.gameObject.SetActive(value);
        }
    }
}

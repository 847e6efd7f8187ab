/*
 * Drives the shop card for one purchasable item. Each of the model change handlers funnels into
 * UpdateVisibility, which waits for game data through ThisObvador.Instance.DoWhenGotGameData and
 * then runs UpdateVisibilityByGameData. That method refreshes the name, description, price, buy
 * button, amount, visual and lock state in that order, so the lock step can override the button
 * state set before it. The visual is taken from ObjectPooler, parented into VisualContainer, spun
 * by an AutoRotation and eased toward VisualPosition in Update, and it is swapped only when the
 * item id changes. ShowUnlockedNow plays a timed unlock effect on the visual's particles and
 * rotator.
 */
using System;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class PurchasableItemView : PurchasableItemViewViewBase
{
    /// <summary>
    /// Speed given to the rotator in OnEnable and OnVisualLoaded; ShowUnlockedNow raises it to 75
    /// for a moment and then eases it down to 0.
    /// </summary>
    public const float ROTATION_SPEED = 50f;

    [Header("Text")]
    public Font UpgradeFont;

    public Font BuyFont;
    public Font OwnedTextFont;
    public Material UpgradeMaterial;
    public Material BuyMaterial;
    public Material OwnedTextMaterial;
    public Color BuyButtonColor;
    public Color UpgradeButtonColor;
    
    [Header("Components")]
    public Text ItemNameLabel;

    public Text ItemDescriptionLabel;
    public Text ItemPriceLabel;
    public RectTransform VisualContainer;
    public Button BuyButton;
    public Text ButtonText;
    public Vector3 VisualRotation;
    public Image Outline;
    public Text OutlineLabel;
    public Text AmountLabel;
    public RectTransform AmountContainer;

    [HideInInspector]
    public AutoRotation Rotator;

    [HideInInspector]
    public ParticleSystem[] ParticleSystems;

    /// <summary>
    /// Currently shown pooled visual; OnVisualLoaded returns it to the pool before taking a new
    /// one.
    /// </summary>
    protected Transform visual;
    /// <summary>
    /// Item id the current visual was loaded for, compared in LoadVisual to skip reloading; while
    /// both this and ItemId are null, nothing loads.
    /// </summary>
    protected string visualItemId;
    
    /// <summary>
    /// Local position the visual is placed at and that Update keeps easing toward; the default is
    /// (-300, -300, -300).
    /// </summary>
    public Vector3 VisualPosition = Vector3.one*-300f;
    /// <summary>
    /// Multiplies the base scale of 200 in OnVisualLoaded, so 1 gives 200 on each axis and 0.5
    /// gives 100.
    /// </summary>
    public float VisualScale = 1f;

    public Color NormalTextColor = Color.red;
    public Color LockedTextColor = Color.red;
    public Color FacebookTextColor = new Color(0.4f, 0.5f, .72f);
    public Color OwnedTextColor = Color.yellow;

    protected Transform thisTransform;
    /// <summary>
    /// Caches the Transform on first access and returns the cached one afterwards.
    /// </summary>
    public Transform ThisTransform { get { return thisTransform ?? (thisTransform = GetComponent<Transform>()); } }

    /// <summary>
    /// Write-only: it shows or hides the button's whole GameObject rather than setting
    /// Button.interactable, so false removes the button from view.
    /// </summary>
    public bool IsBuyButtonInteractable { set { BuyButton.gameObject.SetActive(value); } }

    public Color OutlineColor
    {
        get { return Outline != null ? Outline.color : default(Color); }
        // Any colour other than Color.clear also hides the buy button, while Color.clear leaves it
        // as it is; this is why callers set OutlineColor = Color.clear before setting
        // IsBuyButtonInteractable = true.
        set
        {
            if (Outline)
                Outline.color = value;

            if (OutlineLabel)
                OutlineLabel.color = value;

            if (value != Color.clear)
                IsBuyButtonInteractable = false;
        }
    }

    protected virtual string VisualMaskName { get { return "Mask"; } }
    
    /// <summary>
    /// Name of the pooled prefab used when IsUsePrefabForVisual is set; an item id "X" gives "X3D".
    /// </summary>
    protected virtual string VisualName { get { return PurchasableItem.ItemId + "3D"; } }

    public override void ItemNameChanged(string value)
    {
        base.ItemNameChanged(value);
        UpdateVisibility();
    }

    public override void ItemDescriptionChanged(string description)
    {
        base.ItemDescriptionChanged(description);
        UpdateVisibility();
    }

    public override void PriceChanged(string value)
    {
        base.PriceChanged(value);
        UpdateVisibility();
    }

    public override void IsPurchasedChanged(bool isPurchased)
    {
        base.IsPurchasedChanged(isPurchased);

        // The purchase path runs only when LastValue holds a recorded false, so the first report
        // (null) or a repeated true just refreshes; both paths end in UpdateVisibility because the
        // base OnPurchasedNow calls it.
        if (isPurchased && 
            PurchasableItem.IsPurchasedProperty.LastValue != null &&
            !(bool)PurchasableItem.IsPurchasedProperty.LastValue)
            OnPurchasedNow();       // item has been bought just now
        else
            UpdateVisibility();
    }

    public override void IsUpgradableChanged(bool value)
    {
        base.IsUpgradableChanged(value);
        UpdateVisibility();
    }
    
    public override void LevelChanged(int value)
    {
        base.LevelChanged(value);
        UpdateVisibility();
    }

    public override void AmountChanged(int value)
    {
        base.AmountChanged(value);
        UpdateVisibility();
    }
    
    public override void Start()
    {
        base.Start();
        
        // Loads the visual right away, without waiting for game data as the change handlers do.
        transform.localScale = Vector3.one;

        LoadVisual();
    }

    public override void Update()
    {
        base.Update();

        // Each frame moves the visual a fraction unscaledDeltaTime * 7 of the remaining distance,
        // about 0.12 at 60 fps, and stops once within 0.1 units; unscaled time keeps it moving
        // while Time.timeScale is 0.
        if (visual && Vector3.Distance(visual.localPosition, VisualPosition) > .1f)
            visual.localPosition = Vector3.Lerp(visual.localPosition, VisualPosition, Time.unscaledDeltaTime * 7f);
    }

    public override void OnEnable()
    {
        base.OnEnable();

        if (isActiveAndEnabled)
        {
            // OnDisable only switches emission off, so re-enabling restores emission and
            // reactivates each particle object.
            foreach (var ps in ParticleSystems)
            {
                ps.enableEmission = true;
                ps.gameObject.SetActive(true);
            }

            if (Rotator)
            {
                Rotator.Speed = ROTATION_SPEED;
                Rotator.Rotation = Vector3.up;
                // Resets the rotator's transform to VisualRotation so the spin restarts from the
                // same pose each time the card is shown.
                Rotator.ThisTransform.eulerAngles = VisualRotation;
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        foreach (var ps in ParticleSystems)
            ps.enableEmission = false;
    }

    protected virtual void BindBuyButtonToSelect()
    {
        if (BuyButton)
        {
            // Clearing first keeps exactly one click handler, since this runs on every refresh.
            BuyButton.onClick.RemoveAllListeners();
            BuyButton.onClick.AddListener(ExecuteSelect);
        }
    }

    protected void UpdateVisibility()
    {
        ThisObvador.Instance.DoWhenGotGameData(this, UpdateVisibilityByGameData, true);
    }

    /// <summary>
    /// UpdateBuyButton runs before UpdateLockedState, so the lock step can replace the BUY/OWNED
    /// state with UPGRADE or a "Requires:" outline. ItemNameLabel is used without a null check and
    /// must be assigned.
    /// </summary>
    public virtual void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        ItemNameLabel.text = PurchasableItem.ItemName;

        if (ItemDescriptionLabel)
            ItemDescriptionLabel.text = PurchasableItem.ItemDescription;

        UpdatePrice();
        UpdateBuyButton();
        UpdateAmount();
        LoadVisual();

        UpdateLockedState(gameData);
    }

    private void UpdateLockedState(ThisGameDataModel gameData)
    {
        // The upgrade branch needs a purchased, upgradable item below gameData.UpgradeCount: with
        // UpgradeCount 3, Level 2 shows UPGRADE, while Level 3 falls through to the ExecuteSelect
        // binding.
        if (PurchasableItem.IsPurchased &&
            PurchasableItem.IsUpgradable &&
            PurchasableItem.Level < gameData.UpgradeCount)
        {
            if (ButtonText)
            {
                ButtonText.text = "UPGRADE";
                ButtonText.font = UpgradeFont;
                ButtonText.material = UpgradeMaterial;
                ButtonText.color = Color.white;
                BuyButton.image.color = UpgradeButtonColor;
            }

            // Clears an OWNED outline that UpdateBuyButton may have set, which had hidden the
            // button.
            OutlineColor = Color.clear;
            IsBuyButtonInteractable = true;

            BindUpgradeButton();
        }
        else
            BindBuyButtonToSelect();

        if (!PurchasableItem.IsPurchased)
        {
            bool requiresFacebookToUnlock;
            bool requiresInvitesToUnlock;

            string message = GetLockedMessage(PurchasableItem, gameData, out requiresFacebookToUnlock, out requiresInvitesToUnlock);

            // A null or empty message means nothing still locks the item. A non-empty one replaces
            // the outline text; Facebook and invite locks use FacebookTextColor, other locks use
            // LockedTextColor, and either colour hides the button.
            if (!string.IsNullOrEmpty(message))
            {
                if (OutlineLabel)
                    OutlineLabel.text = "Requires:\n" + message;
                else
                    Debug.LogWarning("NO OUTLINE LABEL");

                OutlineColor = !requiresFacebookToUnlock && !requiresInvitesToUnlock ? LockedTextColor : FacebookTextColor;
            }
            else
                UpdateBuyButton();

        }
    }
    
    /// <summary>
    /// Checks locks in priority order Facebook, invites, level, then previous item, and returns the
    /// first as text, for example "Invite 2 people" when two invites remain. It returns null when
    /// no lock condition holds, and an empty string when one held but resolved: a Facebook lock
    /// with the player logged in, or a previous item already bought. Callers treat both as
    /// unlocked. It also caches ItemBefore on the item when that is null.
    /// </summary>
    public static string GetLockedMessage(PurchasableItemViewModel item, ThisGameDataModel gameData, out bool requiresFacebookToUnlock, out bool requiresInvitesToUnlock)
    {
        var requiresLevelForUnlock = item.UnlockedAtLevel > 0 && item.IsLockedByLevel(gameData);

        requiresFacebookToUnlock = item.IsRequiresFacebook;
        requiresInvitesToUnlock = item.UnlockedAfterInvites > 0 && item.GetRemainingInvitesLock(gameData) > 0;

        if (item.ItemBefore == null)
            item.ItemBefore = item.GetItemBefore(gameData);

        if (requiresFacebookToUnlock || requiresLevelForUnlock || requiresInvitesToUnlock || item.ItemBefore != null)
        {
            // The Facebook lock is lifted only when the player has connected before and
            // FB.IsLoggedIn is true; it then falls through to the remaining checks.
            if (requiresFacebookToUnlock && ThisObvador.Instance.IsConnectedToFacebookEver && FB.IsLoggedIn)
                requiresFacebookToUnlock = false;

            return requiresFacebookToUnlock ? "Facebook Connection" :
                                requiresInvitesToUnlock ? "Invite " + (item.GetRemainingInvitesLock(gameData)) + " people" :
                                requiresLevelForUnlock ? "Reach level " + item.UnlockedAtLevel :
                                item.ItemBefore != null ? 
                                    !item.IsItemBeforePurchased(gameData) ? 
                                    item.ItemBefore.DisplayName : string.Empty : string.Empty;
        }

        // if NOT locked: return null
        return null;
    }

    private void UpdateAmount()
    {
        if (AmountContainer && AmountLabel)
        {
            // "N0" adds group separators for the current culture, such as 1500 becoming "1,500";
            // amounts of 0 or below hide the container.
            if (PurchasableItem.Amount > 0)
            {
                AmountLabel.text = PurchasableItem.Amount.ToString("N0");
                AmountContainer.gameObject.SetActive(true);
            }
            else
                AmountContainer.gameObject.SetActive(false);
        }
    }

    private void UpdateBuyButton()
    {
        // Needs both BuyButton and ButtonText, or nothing changes. A purchased item gets an OWNED
        // outline, which hides the button through OutlineColor. An unpurchased item with an id
        // shows BUY. An empty id only hides the button.
        if (BuyButton && ButtonText)
        {
            if (PurchasableItem.IsPurchased)
            {
                if (OutlineLabel)
                    OutlineLabel.text = "OWNED";
                else
                    Debug.LogWarning("NO OUTLINE LABEL");

                OutlineColor = OwnedTextColor;
            }
            else if (!string.IsNullOrEmpty(PurchasableItem.ItemId))
            {
                ButtonText.text = "BUY";
                ButtonText.font = BuyFont;
                ButtonText.material = BuyMaterial;
                ButtonText.color = Color.white;
                BuyButton.image.color = BuyButtonColor;

                OutlineColor = Color.clear;
                IsBuyButtonInteractable = true;
            }
            else
                IsBuyButtonInteractable = false;
        }
    }

    private void UpdatePrice()
    {
        if (ItemPriceLabel)
            ItemPriceLabel.text = PurchasableItem.Price;
    }
    
    protected virtual void BindUpgradeButton()
    {
        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(ExecuteUpgrade);
    }

    protected virtual void LoadVisual()
    {
        // The card's own z is forced to 0 on every refresh, even when the visual is not reloaded.
        var cardTransform = this.transform;
        var localPosition = cardTransform.localPosition;
        localPosition.z = 0;
        cardTransform.localPosition = localPosition;

        if (visualItemId != PurchasableItem.ItemId)
        {
            visualItemId = PurchasableItem.ItemId;

            // Prefab visuals are fetched by VisualName; otherwise the pool is asked for the raw
            // item id, with a sprite fallback.
            if (PurchasableItem.IsUsePrefabForVisual)
            {
                OnVisualLoaded(ObjectPooler.Instance.InstantiateOrGetPooledObject(VisualName).transform);
            }
            else
            {
                FallbackVisualLoad(ObjectPooler.Instance.InstantiateOrGetPooledObject(PurchasableItem.ItemId));
            }
        }
    }

    /// <summary>
    /// Uses the pooled object if one came back. Otherwise it puts a sprite loaded from Resources
    /// under the item id onto VisualContainer's Image, and logs a warning if neither exists. The
    /// sprite path leaves visual, ParticleSystems and Rotator as they were.
    /// </summary>
    private void FallbackVisualLoad(GameObject visualItem)
    {
        if (visualItem)
            OnVisualLoaded(visualItem.transform);
        else
        {
            var itemImage = Resources.Load<Sprite>(PurchasableItem.ItemId);
            if (itemImage)
            {
                // The container's Image, added on the first fallback load, takes the sprite loaded
                // from Resources by the item id.
                var image = VisualContainer.GetComponent<Image>();
                if (!image)
                    image = VisualContainer.gameObject.AddComponent<Image>();
                image.preserveAspect = true;
                image.sprite = itemImage;
            }
            else
                Debug.LogWarning("No visual was found for: " + PurchasableItem.ItemId);
        }
    }

    protected virtual void OnVisualLoaded(Transform loadedVisual)
    {
        // Returns the old visual to the pool before adopting the new one, so each card holds at
        // most one pooled visual.
        if (visual)
            ObjectPooler.Instance.PoolObject(visual.gameObject);

        loadedVisual.position = VisualPosition;
        visual = loadedVisual.transform;
        // Parenting with worldPositionStays false, then setting the layer recursively, puts the
        // whole visual under the mask layer named by VisualMaskName ("Mask" here, "ShipMask" for
        // ships).
        visual.transform.SetParent(VisualContainer, false);
        visual.gameObject.SetGameObjectLayerRecursive(VisualMaskName);
        visual.localPosition = VisualPosition;
        visual.localScale = Vector3.one * 200 * VisualScale;
        visual.eulerAngles = VisualRotation;
        // includeInactive true also finds disabled children, which the loop below then activates.
        ParticleSystems = visual.GetComponentsInChildren<ParticleSystem>(true);

        foreach (var ps in ParticleSystems)
        {
            ps.enableEmission = true;
            ps.gameObject.SetActive(true);
        }

        Rotator = visual.GetComponent<AutoRotation>();
        // Visuals without an AutoRotation get one, so Rotator is set after any 3D load.
        if (!Rotator)
            Rotator = visual.gameObject.AddComponent<AutoRotation>();

        Rotator.Speed = ROTATION_SPEED;
        Rotator.Rotation = Vector3.up;
    }

    protected string WrapProperty(float value, float newValue, string format = "N0", string postfix = "")
    {
        return WrapItemProperty(PurchasableItem.Level, value, newValue, format, postfix);
    }

    /// <summary>
    /// Shows the upgrade only above level 1 and when the values differ. Level 2, value 10, newValue
    /// 12, format "N0", postfix "s" gives "10&lt;color=lime&gt; ~
    /// 12&lt;/color&gt;&lt;size=20&gt;s&lt;/size&gt;"; level 1 gives "10s". Only newValue is
    /// formatted, and value uses its default ToString.
    /// </summary>
    public static string WrapItemProperty(int itemLevel, float value, float newValue, string format = "N0", string postfix = "")
    {
        return itemLevel > 1 && Math.Abs(value - newValue) > 0 ? 
                                string.Format("{0}<color=lime> ~ {1}</color><size=20>{2}</size>", value, newValue.ToString(format), postfix) :
                                value + postfix;
    }

    /// <summary>
    /// Hook for a purchase made just now; subclasses call this base refresh and then react.
    /// </summary>
    protected virtual void OnPurchasedNow()
    {
        UpdateVisibility();
    }

    /// <summary>
    /// Turns the button into SELECT. It stretches the label's anchors over the whole button and
    /// hides the price label's parent object, but does not rebind the click handler.
    /// </summary>
    protected void SetAsEquippable()
    {
        IsBuyButtonInteractable = true;
        ButtonText.text = "SELECT";
        OutlineColor = Color.clear;
        ButtonText.color = NormalTextColor;

        var rt = ButtonText.rectTransform;

        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.pivot = new Vector2(.5f, .5f);

        ItemPriceLabel.transform.parent.gameObject.SetActive(false);
    }

    public virtual void ShowUnlockedNow()
    {
        ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
        {
            // ItemBefore is recomputed here instead of reusing the cached value that
            // GetLockedMessage would keep.
            PurchasableItem.ItemBefore = PurchasableItem.GetItemBefore(gameData);

            bool requiresFacebookToUnlock;
            bool requiresInvitesToUnlock;

            var message = GetLockedMessage(PurchasableItem, gameData, out requiresFacebookToUnlock, out requiresInvitesToUnlock);

            if (string.IsNullOrEmpty(message))
            {
                UpdateBuyButton();
                
                // The callback is deferred, so it checks that the component is not destroyed and
                // is still active before playing effects.
                if (this && gameObject && gameObject.activeSelf && isActiveAndEnabled)
                {
                    var labelPosition = Outline.transform.position;
                    // The label and shock wave appear 1 unit above the outline and 5 units lower
                    // on z.
                    labelPosition.y += 1f;
                    labelPosition.z -= 5f;

                    labelPosition.PopLabel("Unlocked!");
                    labelPosition.CreateShockWaveHere();

                    // A sprite visual has no rotator.
                    if (Rotator)
                    {
                        Rotator.Rotation = UnityEngine.Random.insideUnitSphere * 17f;
                        Rotator.Speed = 75f;
                    }

                    // Triples emission and doubles particle size; the delayed block divides by the
                    // same factors to restore them.
                    foreach (var ps in ParticleSystems)
                    {
                        ps.emissionRate *= 3f;
                        ps.startSize *= 2f;
                    }

                    this.WaitAndDo(2, () =>
                    {
                        foreach (var ps in ParticleSystems)
                        {
                            ps.emissionRate /= 3f;
                            ps.startSize /= 2f;
                        }

                        if (Rotator)
                            StartCoroutine(SetRotatorSpeed(0f));
                    });
                }
            }
        }, true);
    }

    /// <summary>
    /// Each frame it lerps the speed toward the target by smoothDeltaTime * 4 and moves the axis
    /// toward up by a step proportional to its length. From 75 at about 60 fps the factor is
    /// roughly 0.067, so the first step gives about 70. The loop stops within 1 of the target, then
    /// snaps speed and axis and runs the optional action.
    /// </summary>
    private System.Collections.IEnumerator SetRotatorSpeed(float speed, Action action = null)
    {
        while (Mathf.Abs(Rotator.Speed - speed) > 1)
        {
            Rotator.Speed = Mathf.Lerp(Rotator.Speed, speed, Time.smoothDeltaTime * 4f);
            Rotator.Rotation = Vector3.MoveTowards(Rotator.Rotation, Vector3.up, Rotator.Rotation.magnitude * Time.smoothDeltaTime * 4f);

            yield return new WaitForEndOfFrame();
        }

        Rotator.Speed = speed;
        Rotator.Rotation = Vector3.up;

        if (action != null)
            action();
    }
}

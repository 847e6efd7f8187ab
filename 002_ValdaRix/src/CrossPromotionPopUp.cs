using System.Collections.Generic;
using System.Linq;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
///     Popup for presenting cross promotion of other games
/// </summary>
public class CrossPromotionPopUp : PopUpMessage
{
    #region Structs

    /// <summary>
    /// Anchors, size and position of a rect, saved so a maximize can be undone.
    /// </summary>
    public struct CrossPopSize
    {
        public Vector2 Min;
        public Vector2 Max;
        public Vector2 SizeDelta;
        public Vector2 AnchoredPosition;
    }

    #endregion

    #region Fields

    public float AutoScrollSpeed = 10f;
    public float ScrollThreashold = 0.001f;
    public RectTransform ParentRect, ItemsRect;
    public ScrollRect ScrollRect;
    private RectTransform scrollRectTransform;

    protected Coroutine scrollCoroutine;

    /// <summary>
    /// Keyed by GameObject name, so rects sharing a name share one entry and only the first one
    /// seen is stored.
    /// </summary>
    private readonly Dictionary<string, CrossPopSize> originalRectAnchors = new Dictionary<string, CrossPopSize>();

    #endregion

    #region Getters

    private RectTransform ScrollRectTransform
        => scrollRectTransform ?? (scrollRectTransform = ScrollRect.GetComponent<RectTransform>());

    #endregion

    #region Overrides of BasePopup

    /// <summary>
    ///     Sets the scroll rect to his top position by default
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        // Sets vertical position to top
        if (isActiveAndEnabled && ScrollRect && ScrollRect.isActiveAndEnabled)
        {
            // 1 is the top in ScrollRect's vertical normalized position, so a reused popup starts
            // at the first item.
            ScrollRect.verticalNormalizedPosition = 1;
        }
    }

    #endregion

    #region Methods

    public void SnapToPosition()
    {
        // Stops a snap that is still running, so two coroutines don't fight over the scroll
        // position.
        if (scrollCoroutine != null)
        {
            StopCoroutine(scrollCoroutine);
        }

        // Number of steps between the first and last item; with 5 items the position snaps in
        // steps of 1/4.
        var numOfCrossPromos = ItemsRect.childCount - 1;

        // Rounds to the nearest item index, then shifts by vertical velocity times 2 so a fling
        // carries on toward the next item. Example: position 0.6 with 5 items gives 2.4, which
        // rounds to 2.
        var closestItemPosition = Mathf.Round(ScrollRect.verticalNormalizedPosition*numOfCrossPromos) -
                                  ScrollRect.velocity.y*2f;
        // Max with 1 avoids dividing by zero with one item or none; the result is clamped to 0..1.
        var normalizedClosestVal = Mathf.Clamp01(closestItemPosition/Mathf.Max(numOfCrossPromos, 1));

        scrollCoroutine = StartCoroutine(ScrollRect.SmoothScrollTo(normalizedClosestVal, AutoScrollSpeed,
            ScrollThreashold));
    }

    /// <summary>
    ///     Adds an game image that's supposed to support crossPromotion
    /// </summary>
    /// <param name="gameName"></param>
    /// <param name="storeUrl"></param>
    /// <param name="sprite"></param>
    /// <param name="isMaximize">if true the image will maximize to parent size</param>
    public void AddGameImage(string gameName, string storeUrl, float imageHeight, Sprite sprite, bool isMaximize)
    {
        // Add a container to hold image
        var crossRect = new GameObject(gameName).AddComponent<RectTransform>();

        // worldPositionStays false keeps the local layout values set below instead of compensating
        // for the parent's transform.
        crossRect.transform.SetParent(ItemsRect, false);

        // stretch horizontally, defined height, pivot to top center.
        crossRect.anchorMin = Vector2.zero;
        crossRect.anchorMax = Vector2.right;
        crossRect.pivot = new Vector2(0.5f, 1f);

        // Set rect position to make each rect under the previous one.
        var crossLocalPos = crossRect.localPosition;
        // Counts children after parenting, so the new item is already included; the first item
        // gets y = 0.5×height.
        crossLocalPos.y = (ItemsRect.childCount - 0.5f)*imageHeight;
        crossRect.localPosition = crossLocalPos;

        // Set rect height
        crossRect.sizeDelta = new Vector2(0, imageHeight);

        // Save original properties for resize/maximize
        if (!originalRectAnchors.ContainsKey(crossRect.name))
        {
            // Stored before any Maximize, so RestoreOriginalImageSize returns the item to its
            // stacked layout.
            originalRectAnchors.Add(crossRect.name, new CrossPopSize
            {
                Min = crossRect.anchorMin,
                Max = crossRect.anchorMax,
                SizeDelta = crossRect.sizeDelta,
                AnchoredPosition = crossRect.anchoredPosition
            });
        }

        // Add the game button button
        var crossButton = crossRect.gameObject.AddComponent<Button>();
        // storeUrl is captured per item, so each button opens its own page.
        crossButton.onClick.AddListener(() => Application.OpenURL(storeUrl));

        // Add the game image
        var crossImage = new GameObject("Image").AddComponent<Image>();
        crossImage.transform.SetParent(crossRect, false);
        crossImage.preserveAspect = true;

        // Zero sizeDelta with full-stretch anchors makes the image fill its container;
        // preserveAspect keeps the sprite from distorting.
        crossImage.rectTransform.sizeDelta = Vector2.zero;
        crossImage.rectTransform.pivot = Vector2.one*0.5f;
        crossImage.rectTransform.anchorMin = Vector2.zero;
        crossImage.rectTransform.anchorMax = Vector2.one;

        // Set the game sprite.
        crossImage.sprite = sprite;

        // If maximized flagged stretch the image to fill the parent size
        if (isMaximize)
        {
            crossRect.Maximize();
        }

        OnImageAdded(crossButton, crossImage);
    }

    public void RestoreOriginalImageSize(RectTransform crossRect)
    {
        if (originalRectAnchors != null
            && crossRect
            && originalRectAnchors.ContainsKey(crossRect.name))
        {
            var size = originalRectAnchors[crossRect.name];
            crossRect.anchorMin = size.Min;
            crossRect.anchorMax = size.Max;
            crossRect.sizeDelta = size.SizeDelta;
            crossRect.anchoredPosition = size.AnchoredPosition;
        }
    }

    /// <summary>
    ///     Called after adding an image to the list, for additional configuration
    /// </summary>
    protected virtual void OnImageAdded(Button crossButton, Image crossImage)
    {
    }

    /// <summary>
    ///     Tells the popUp to stretch it's rect to the maximum parent rect size possible.
    /// </summary>
    public void Maximize()
    {
        // Must run before the rects are maximized, or the maximized sizes would be saved as the
        // originals.
        StoreOriginalSizes();

        // Better safe..
        ItemsRect.Maximize();
        ParentRect.Maximize();
        ScrollRectTransform.Maximize();
    }

    private void StoreOriginalSizes()
    {
        // Existing entries are kept, so repeated Maximize calls never overwrite the first saved
        // sizes.
        var rects = new[] {ItemsRect, ParentRect, ScrollRectTransform};

        // Store original sizes to restore later.
        foreach (var rect in rects.Where(rect => !originalRectAnchors.ContainsKey(rect.name)))
        {
            originalRectAnchors.Add(rect.name, new CrossPopSize
            {
                Min = rect.anchorMin,
                Max = rect.anchorMax,
                SizeDelta = rect.sizeDelta,
                AnchoredPosition = rect.anchoredPosition
            });
        }
    }

    public void RestoreToOriginalSize()
    {
        // Rects that were never saved are left as they are.
        var rects = new[] {ItemsRect, ParentRect, ScrollRectTransform}
            .Where(rect => originalRectAnchors.ContainsKey(rect.name));

        foreach (var rect in rects)
        {
            var newSize = originalRectAnchors[rect.name];

            rect.anchorMin = newSize.Min;
            rect.anchorMax = newSize.Max;
            rect.sizeDelta = newSize.SizeDelta;
            rect.anchoredPosition = newSize.AnchoredPosition;
        }
    }

    #endregion
}

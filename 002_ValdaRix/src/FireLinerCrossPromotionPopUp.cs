/*
 * A cross-promotion pop-up that lists other games and adapts the list for joystick use.
 * ShowOtherGames opens it through ThisObvador, passing a callback that shows a "No Games" message
 * unless one is already on screen. When joysticks are configured, OnImageAdded links the list
 * buttons to the close button with explicit navigation. OnAnimationEdge restores focus and
 * subscribes once to the joystick manager's selection event, so each selected item is scrolled
 * into view. OnDestroy removes that subscription, and dismissal hands focus back to the first
 * selectable.
 */
#pragma warning disable 0109

using System.Linq;
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Navigation = UnityEngine.UI.Navigation;

public class FireLinerCrossPromotionPopUp : CrossPromotionPopUp
{
    private const string NO_GAMES = "No Games";
    private bool isSelectedListenerAttached;

    public static new void ShowOtherGames(bool isFullScreen = false)
    {
        var result = ThisObvador.Instance.ShowOtherGames<FireLinerCrossPromotionPopUp>("Other games by Prirovel", "X", isFullScreen, () =>
        {
            // Scanning the scene by title keeps repeated calls from stacking several identical "No
            // Games" pop-ups.
            var noGamesPopupExist = FindObjectsOfType<FireLinerPopUp>().Any(p => p.Title.text == NO_GAMES);
            if (!noGamesPopupExist)
            {
                FireLinerPopUp.ShowSimplePopUp(NO_GAMES, "There are currently no other games available, please try again later");
            }
        });

        // The backdrop image shows only in windowed mode and is hidden when full screen.
        result.ParentRect.GetComponent<Image>().enabled = !isFullScreen;
    }

    protected override void AddToCanvas()
    {
        gameObject.AddToCanvas();
    }

    public void OnAnimationEdge()
    {
        base.OnAnimationEdge();

        if (JoystickManager.AreJoysticksExistAndConfigured)
        {
            // Focus work happens only when the animator is disabled or its shown flag is cleared.
            if (!ThisAnimator.isActiveAndEnabled || !ThisAnimator.GetBool(ANIMATOR_IS_SHOWN))
            {
                UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
                {

                    // Assign OnSelected listener only once
                    if (!isSelectedListenerAttached)
                    {
                        // Without the flag, each animation edge would add another handler, and one
                        // selection would start several scrolls.
                        joyManager.OnSelected += OnItemSelected;
                        isSelectedListenerAttached = true;
                    }

                    var autoFocusers = GetComponentsInChildren<AutoFocuser>(true);

                    if (autoFocusers.Length > 0)
                    {
                        foreach (var focus in autoFocusers)
                        {
                            // Every AutoFocuser's stored selection is selected in turn, so when
                            // there are several the last one keeps focus.
                            joyManager.Select(focus.PreviouslySelected);
                        }
                    }
                    
                });
            }
        }
    }

    protected void OnDestroy()
    {
        // A dismissed pop-up keeps its handler while pooled for reuse; a destroyed one takes it
        // off the scene's joystick manager.
        if (isSelectedListenerAttached)
        {
            UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager => joyManager.OnSelected -= OnItemSelected);
        }
    }

    protected override void OnDismissed()
    {
        base.OnDismissed();

        UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
        {
            joyManager.SelectFirstSelectableIfNone();
        });
    }

    protected override void OnImageAdded(Button crossButton, Image crossImage)
    {
        base.OnImageAdded(crossButton, crossImage);

        if (JoystickManager.AreJoysticksExistAndConfigured)
        {
			// The Animator added below uses the "NewPlayButton" controller from Resources, so
			// these trigger names must match that controller's triggers.
			crossButton.transition = Selectable.Transition.Animation;
            crossButton.animationTriggers.normalTrigger = "Normal";
            crossButton.animationTriggers.highlightedTrigger = "Highlighted";
            crossButton.animationTriggers.pressedTrigger = "Pressed";
            crossButton.animationTriggers.disabledTrigger = "Disabled";
            var animator = crossButton.gameObject.AddComponent<Animator>();
            animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("NewPlayButton");

            // Each returned button gets explicit navigation, which the joystick needs to move
            // between the list and the close button.
            var mainMenuButtons = crossButton.transform.parent.GetComponentsInDirectChildren<Button>();
            foreach (var button in mainMenuButtons)
            {
                SetCrossNavigation(button);
            }
        }
        else
        {
            crossButton.gameObject.AddComponent<DisableMobileHover>();
        }
    }

    private void SetCrossNavigation(Selectable crossButton)
    {
        // Navigation is a struct, so it is changed as a copy and assigned back at the end; editing
        // it in place would not take effect.
        var navigation = crossButton.navigation;
        navigation.mode = Navigation.Mode.Explicit;

        var siblingIndex = crossButton.transform.GetSiblingIndex();

        if (siblingIndex == 0)
        {
            if (!crossButton.GetComponent<AutoFocuser>())
            {
                crossButton.gameObject.AddComponent<AutoFocuser>();
            }
            // The first sibling is also the close button's left target and gets an AutoFocuser so
            // it can take initial focus; the same copy-and-assign rule applies to CancelButton.
            var cancelNav = CancelButton.navigation;
            cancelNav.selectOnLeft = crossButton;
            CancelButton.navigation = cancelNav;
        }

        navigation.selectOnRight = CancelButton;

        // Down moves to the previous sibling and up to the next one. With three children, index 0
        // gets down null and up child 1, and index 2 gets down child 1 and up null.
        navigation.selectOnDown = siblingIndex <= 0 ? null : crossButton.transform.parent.GetChild(siblingIndex - 1).GetComponent<Selectable>();
        navigation.selectOnUp = siblingIndex >= crossButton.transform.parent.childCount - 1 ? null : crossButton.transform.parent.GetChild(siblingIndex + 1).GetComponent<Selectable>();
        crossButton.navigation = navigation;
    }

    private void OnItemSelected(GameObject selectedGameObject)
    {
        // Selections made while the pop-up is inactive are ignored.
        if (gameObject.activeSelf)
        {
            var selectableRect = selectedGameObject.GetComponent<RectTransform>();

            if (selectableRect)
            {
                ScrollToItem(selectableRect);
            }
        }
    }

    public float ScrollSpeed = 10;

    private void ScrollToItem(RectTransform itemTransform)
    {
        if (gameObject && gameObject.activeSelf && isActiveAndEnabled)
        {
            this.WaitFrameAndDo(() =>
            {
                // The check is repeated after the wait because the pop-up may have been hidden or
                // destroyed during that frame.
                if (gameObject && gameObject.activeSelf && isActiveAndEnabled)
                {
                    // Stopping the running scroll keeps quick successive selections from fighting
                    // over the position.
                    if (scrollCoroutine != null)
                        StopCoroutine(scrollCoroutine);

                    // The position is the item's index divided by the last index among
                    // ScrollRect's own children. With 5 children, item 2 gives 2/4 = 0.5. Max
                    // keeps the divisor at 1 or more, so a single child gives 0 rather than a
                    // division by zero.
                    float scrollPos = (float)itemTransform.GetSiblingIndex() / Mathf.Max(ScrollRect.transform.childCount - 1, 1);
                    scrollCoroutine = StartCoroutine(ScrollRect.SmoothScrollTo(scrollPos, ScrollSpeed, ScrollThreashold));
                }
            });
        }

    }
}

/*
 * Shows message pop-ups built on PopUpMessage, chaining dismiss actions onto their buttons. When
 * joysticks are configured, focus returns to saved selections at animation edges, and after
 * dismissal the first selectable is focused if nothing is.
 */
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using UnityEngine;
using UnityEngine.Events;

public class FireLinerPopUp : PopUpMessage
{
    public static Pu Show<Pu>(string title, string message, string yesText = null, string noText = null, string cancelText = null, UnityAction onYes = null, UnityAction onNo = null, UnityAction onCancel = null, Vector3? offsetOverride = null) where Pu : PopUpMessage
    {
        // Wrapping each callback means the base Show always receives a non-null action, even when
        // the caller passed null.
        UnityAction cancel = delegate
        {
            if (onCancel != null) onCancel();
        };

        UnityAction no = delegate
        {
            if (onNo != null) onNo();
        };

        UnityAction yes = delegate
        {
            if (onYes != null) onYes();
        };

        return PopUpMessage.Show<Pu>(title, message, yesText, noText, cancelText, yes, no, cancel, offsetOverride).AddDismissActionCancelNoButton<Pu>();
    }

    public static FireLinerPopUp ShowSimplePopUp(string title, string message, string yesText = "OK", UnityAction onYes = null, UnityAction onNo = null, UnityAction onCancel = null, Vector3? offsetOverride = null)
    {
        // A single "OK" button by default: noText and cancelText are null, and the extension adds
        // the dismiss action to the yes button.
        return Show<FireLinerPopUp>(title, message, yesText, null, null, onYes, onNo, onCancel, offsetOverride).AddDismissActionToYesButton<FireLinerPopUp>();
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
            if (!ThisAnimator.isActiveAndEnabled || !ThisAnimator.GetBool(ANIMATOR_IS_SHOWN))
            {
                var autoFocusers = GetComponentsInChildren<AutoFocuser>(true);

                if (autoFocusers.Length > 0)
                {
                    // The joystick manager is looked up only when at least one AutoFocuser exists.
                    UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
                    {
                        foreach (var focus in autoFocusers)
                        {
                            joyManager.Select(focus.PreviouslySelected);
                        }
                    });
                }

            }
        }
    }

    protected override void OnDismissed()
    {
        base.OnDismissed();

        // Focus goes back to the scene only if nothing else is selected once the pop-up is gone.
        UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager =>
        {
            joyManager.SelectFirstSelectableIfNone();
        });
    }
}

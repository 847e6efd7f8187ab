using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Popup with a title, a message and up to three buttons; a button shows only when it has a text.
/// </summary>
public class PopUpMessage : BasePopup
{
    public Text Title;
    public Text Message;
    public Button YesButton;
    public Text YesButtonText;
    public Button NoButton;
    public Text NoButtonText;
    public Button CancelButton;
    public Text CancelButtonText;

    public static PopUpMessage Show(string title, string message = null, string yesButtonText = null, string noButtonText = null, string closeButtonText = null, UnityAction onYes = null, UnityAction onNo = null, UnityAction onClose = null, Vector3? offsetOverride = null)
    {
        return Show<PopUpMessage>(title, message, yesButtonText, noButtonText, closeButtonText, onYes, onNo, onClose, offsetOverride);
    }

    /// <summary>
    /// A tap on the background overlay counts as close. A button runs its action, or dismisses the
    /// popup when it has none; the AddDismissAction… extensions make one with an action dismiss too.
    /// </summary>
    public static T Show<T>(string title, string message = null, string yesButtonText = null, string noButtonText = null, string closeButtonText = null, UnityAction onYes = null, UnityAction onNo = null, UnityAction onClose = null, Vector3? offsetOverride = null) where T : PopUpMessage
    {
        var popUp = CreatePopup<T>(onClose, offsetOverride);

        popUp.Title.text = title;
        popUp.Message.text = message;
        SetButton(popUp, popUp.YesButton, popUp.YesButtonText, yesButtonText, onYes);
        SetButton(popUp, popUp.NoButton, popUp.NoButtonText, noButtonText, onNo);
        SetButton(popUp, popUp.CancelButton, popUp.CancelButtonText, closeButtonText, onClose);

        return popUp;
    }

    private static void SetButton(PopUpMessage popUp, Button button, Text label, string text, UnityAction action)
    {
        // A pooled popup still holds the listeners of its last use.
        button.onClick.RemoveAllListeners();
        button.gameObject.SetActive(text != null);
        label.text = text;

        if (action != null)
        {
            button.onClick.AddListener(action);
        }
        else
        {
            button.onClick.AddListener(popUp.Dismiss);
        }
    }
}

// ShipView imports this namespace; the popup classes stay global, where all their callers look.
namespace ValdaRix.Messaging
{
}

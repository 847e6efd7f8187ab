/// <summary>
/// Make a button also dismiss the popup, after the button's own action. Each returns the popup,
/// so calls chain.
/// </summary>
public static class PopUpMessageExtensions
{
    public static T AddDismissActionToYesButton<T>(this T popUp) where T : PopUpMessage
    {
        popUp.YesButton.onClick.AddListener(popUp.Dismiss);
        return popUp;
    }

    public static T AddDismissActionToNoButton<T>(this T popUp) where T : PopUpMessage
    {
        popUp.NoButton.onClick.AddListener(popUp.Dismiss);
        return popUp;
    }

    /// <summary>
    /// Both the cancel and the no button dismiss.
    /// </summary>
    public static T AddDismissActionCancelNoButton<T>(this T popUp) where T : PopUpMessage
    {
        popUp.CancelButton.onClick.AddListener(popUp.Dismiss);
        popUp.NoButton.onClick.AddListener(popUp.Dismiss);
        return popUp;
    }
}

/// <summary>
/// A screen that answers the back button (Escape) while it is the active handler.
/// </summary>
public interface IActiveBackButtonHandler
{
    void HandleBackButton();
}

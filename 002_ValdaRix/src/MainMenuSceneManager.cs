/// <summary>
/// The menu scene's manager. Each start of the menu runs MainMenuRoot's Init, which signs the
/// player in and logs in to the game server before showing the main menu.
/// </summary>
public class MainMenuSceneManager : MainMenuSceneManagerBase
{
    public override void Initialize()
    {
        base.Initialize();
        MainMenuRoot.Init.Execute(null);
    }
}

/// <summary>
/// The menu's stages, held in MainMenuRoot's Stage and passed to ShowMenu.
/// </summary>
public enum MenuStages
{
    Main,
    Play,
    Shop,
    Players,
    CustomizeShip,
    ObvadorLogin,
    SocialSignIn
}

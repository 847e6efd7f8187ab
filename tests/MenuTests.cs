/*
 * Drives start-up and the main menu through typed commands (clicks, keys, frames, seconds, gamepad
 * counts). Each test then asserts on the loaded scene, on view models found under named roots, on
 * UI text and on the users held by the test game server. The two login tests start their own scene
 * with the first login refused, so that the failure popup and its retry path run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start and the menu, played through typed input from the player's scenes.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so Root runs again on every read and sees the root of whatever scene is
    /// loaded at that moment.
    /// </summary>
    private static MainMenuRootViewModel MainMenuRoot => Root<MainMenuRootViewModel>("MainMenuRoot");

    /// <summary>
    /// If Find returns null for a missing element, the chained GetComponent call throws instead of
    /// answering text.
    /// </summary>
    private static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    [Fact]
    public void LoadingSceneWaitsForItsAnimationThenLogsInAndLoadsTheMenu()
    {
        // A new device: not signed in to Play Games yet.
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        // Because the first login is refused, the failure popup checked further down must appear.
        Game.Start(Scenes.Loading, refuseFirstLogin: true);
        Type("seconds 1");
        // The log-in scene stays held until the splash animation has ended.
        Assert.Null(Find("ObvadorLogin"));
        // One second in, progress has moved off 0%, so loading is under way while the login scene
        // is still held back.
        Assert.NotEqual("0%", TextOf("Splash/Progress"));
        Type("seconds 4");
        // A refused log-in's retry loads the menu once, for the one device user.
        Assert.Equal("Login Failed!", TextOf("Canvas/PopUpMessage/Title"));
        // The retry runs from the popup's Yes button, and four more seconds let the menu scene
        // replace the splash.
        Type("click Canvas/PopUpMessage/YesButton", "seconds 4");
        Assert.Null(Find("Splash"));
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
        // Assert.Single fails if the retry created a second server user. The logged-in user's id
        // must equal that record's _id.
        var user = Assert.Single(GameServer.Server.Users);
        Assert.Equal(user["_id"].ToString(), ThisObvador.Instance.LoggedInUser._id);
        Assert.Equal(MenuStages.Main, MainMenuRoot.Stage);
    }

    [Fact]
    public void RefusedLoginShowsLoginFailedAndItsRetryLogsIn()
    {
        // The main menu performs its own login here, so the refused attempt happens without the
        // loading scene.
        Game.Start(Scenes.MainMenu, refuseFirstLogin: true);
        Type("frames 60");
        // Sixty frames give the refused login time to finish, and the server still holds no user
        // afterwards.
        Assert.Empty(GameServer.Server.Users);
        var popUp = Find("Canvas/FireLinerPopUp");
        Assert.Equal("Login Failed!", TextOf("Canvas/FireLinerPopUp/Title"));
        Assert.Equal("Try again", TextOf("Canvas/FireLinerPopUp/YesButtonText"));
        // Tapping the overlay does not close it: only the retry does.
        Type("click Canvas/FireLinerPopUp/BackgroundButton", "frames 5");
        Assert.True(popUp.activeInHierarchy);

        // Only the retry creates the user, closes the popup and lets the menu reach its Main
        // stage.
        Type("click Canvas/FireLinerPopUp/YesButton", "frames 60");
        Assert.False(popUp.activeInHierarchy);
        Assert.Single(GameServer.Server.Users);
        Assert.Equal(MenuStages.Main, MainMenuRoot.Stage);
    }

    [Fact]
    public void MenuButtonsAndTheBackButtonMoveBetweenStages()
    {
        // Switching stage swaps the canvas subtree: two frames later the Shop exists and Main is
        // gone.
        Type("click Canvas/Main/ShopButton", "frames 2");
        Assert.Equal(MenuStages.Shop, MainMenuRoot.Stage);
        Assert.NotNull(Find("Canvas/Shop"));
        Assert.Null(Find("Canvas/Main"));

        // Escape works as the back button and returns from Shop to Main.
        Type("key Escape", "frames 2");
        Assert.Equal(MenuStages.Main, MainMenuRoot.Stage);
        Assert.NotNull(Find("Canvas/Main/PlayButton"));
        Assert.Null(Find("Canvas/Shop"));
    }

    [Fact]
    public void BackOnMainAsksToQuitAndYesEndsThePlayer()
    {
        Type("key Escape");
        Assert.Equal("Are you sure?", TextOf("Canvas/QuitGamePopUp/Message"));
        // No closes it; while a popup is open the back button does nothing.
        Type("click Canvas/QuitGamePopUp/NoButton", "frames 5");
        Assert.Null(Find("Canvas/QuitGamePopUp"));
        // The first Escape reopens the popup and the second must not add another one, so exactly
        // one QuitGamePopUp exists.
        Type("key Escape", "key Escape");
        Assert.Single(Object.FindObjectsOfType<QuitGamePopUp>());

        // The Yes click is run through Game.Execute, whose result is expected to be false. The
        // quit itself is seen through EngineHost.QuitRequested.
        Assert.False(Game.Execute("click Canvas/QuitGamePopUp/YesButton"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void APopUpSlidesToItsPlaceOnTheScreenCentredCanvas()
    {
        // The canvas is away from the world origin, so the check below can only pass if the popup
        // is placed by local position on the canvas.
        Assert.NotEqual(Vector3.zero, Find("Canvas").transform.position);
        Type("key Escape", "seconds 2");
        var popUp = Find("Canvas/QuitGamePopUp").GetComponent<QuitGamePopUp>();
        // Two seconds let the slide finish, and the popup must then lie within 0.1 units of its
        // Offset. The failure message carries the actual position.
        Assert.True(Vector3.Distance(popUp.transform.localPosition, popUp.Offset) <= 0.1f, popUp.transform.localPosition.ToString());
    }

    [Fact]
    public void FirstTimePlayWithoutGamepadGoesStraightIntoLevelOne()
    {
        Type("click Canvas/Main/PlayButton", "frames 5");
        // With no gamepad, Play skips the Play stage: the active scene manager must already be the
        // targeting one, set to level 1 both in its settings and on the game root.
        var sceneManager = Assert.IsType<TargetingSceneManager>(uFrame.MVVM.GameManager.ActiveSceneManager);
        Assert.Equal(1, sceneManager._TargetingSceneManagerSettings.LevelNumber);
        Assert.Equal(1, Root<GameRootViewModel>("GameRoot").CurrentLevel.LevelNumber);
    }

    [Fact]
    public void WithAGamepadPlayShowsTheModeButtonsAndBackReturnsToMain()
    {
        // With one gamepad connected, Play opens the Play stage with its mode buttons instead of
        // starting a level.
        Type("joysticks 1", "click Canvas/Main/PlayButton", "frames 5");
        Assert.Equal(MenuStages.Play, MainMenuRoot.Stage);
        Assert.NotNull(Find("Canvas/Play/PlayButtons/SinglePlayerButton"));
        Assert.NotNull(Find("Canvas/Play/PlayButtons/PartyModeButton"));

        Type("key Escape", "frames 2");
        Assert.Equal(MenuStages.Main, MainMenuRoot.Stage);
    }
}

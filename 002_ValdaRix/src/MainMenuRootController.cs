/*
 * Runs the main menu's startup login flow and its stage changes. On the first Init it
 * authenticates through Google Play Games when that platform is active, and then StartLoginProcess
 * picks one of three paths: fetch game data when ThisObvador is already logged in, sign in to the
 * social platform when unauthenticated outside the editor, or log in to ThisObvador directly. A
 * successful path ends at the Main stage. ShowMenu sets IsBetweenStages at once but applies the
 * new stage one frame later, and CustomizeShip is routed by joystick count.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using ValdaRix.Extensions;

public class MainMenuRootController : MainMenuRootControllerBase
{
    /// <summary>
    /// Static, so it outlives any one controller instance: only the first Init goes through
    /// platform authentication, and later ones start login directly.
    /// </summary>
    private static bool isMenuInitialized;

    #region Init
    
    public override void InitializeMainMenuRoot(MainMenuRootViewModel mainMenuRoot)
    {
    }

    public override void Init(MainMenuRootViewModel mainMenuRoot)
    {
        base.Init(mainMenuRoot);

        if (!isMenuInitialized)
        {
            var googlePlayPlatform = Social.Active as PlayGamesPlatform;
            if (googlePlayPlatform != null)
            {
                // Login starts whatever the authentication result; s is ignored because
                // StartLoginProcess re-checks Social.localUser.authenticated itself.
                googlePlayPlatform.Authenticate((bool s) =>
                {
                    StartLoginProcess();
                }, true);
            }
            else
            {
                StartLoginProcess();
            }
            isMenuInitialized = true;
        }
        else
            StartLoginProcess();
    }

    private void StartLoginProcess()
    {
        if (ThisObvador.Instance.IsLoggedIn)
        {
            ExecuteCommand<MenuStages>(MainMenuRoot.ShowMenu, MenuStages.ObvadorLogin);
            ThisObvador.Instance.GetGameData(_ => GoToMainMenu());
        }
        else
        {
            // In the editor, social sign-in is skipped even when the user is unauthenticated.
            if (!Social.localUser.authenticated && !Application.isEditor)
            {
                LoginToSocialPlatform();
            }
            else
            {
                LoginToObvador();
            }
        }
    }

    public void LoginToSocialPlatform()
    {
        ExecuteCommand<MenuStages>(MainMenuRoot.ShowMenu, MenuStages.SocialSignIn);
        ExecuteCommand(SocialPlatformRoot.SignIn);
    }

    public void LoginToObvador()
    {
        ExecuteCommand<MenuStages>(MainMenuRoot.ShowMenu, MenuStages.ObvadorLogin);
        ThisObvador.Instance.Login(null, GoToMainMenu, OnLoginError);
    }

    public void GoToMainMenu()
    {
        ExecuteCommand<MenuStages>(MainMenuRoot.ShowMenu, MenuStages.Main);
    }

    private void OnLoginError(Exception ex)
    {
        // The retry button calls LoginToObvador again, so a repeated failure brings this popup
        // back.
        FireLinerPopUp.ShowSimplePopUp("Login Failed!", "Could not login to game server", "Try again", LoginToObvador).AutoDismissByOverlay = false;
    }
    
    public override void ShowMenu(MainMenuRootViewModel mainMenuRoot, MenuStages menuStage)
    {
        base.ShowMenu(mainMenuRoot, menuStage);

        // Showing the stage that is already current changes nothing beyond the base call.
        if (mainMenuRoot.Stage != menuStage)
        {
            // Transitional only when leaving a real stage other than ObvadorLogin and not heading
            // to Main; the first move from the default stage and every arrival at Main are never
            // between stages.
            mainMenuRoot.IsBetweenStages = (mainMenuRoot.Stage != default(MenuStages) && mainMenuRoot.Stage != MenuStages.ObvadorLogin && menuStage != MenuStages.Main);
            // Stage is assigned a frame after IsBetweenStages.
            GameManager.Instance.WaitFrameAndDo(() => SetMenuStage(mainMenuRoot, menuStage));
        }
    }

    private void SetMenuStage(MainMenuRootViewModel mainMenuRoot, MenuStages menuStage)
    {
        // With two or more joysticks the Players stage comes first; with one or none, player 1 is
        // customized directly, and CustomizePlayerShip then sets the stage to CustomizeShip.
        if (menuStage == MenuStages.CustomizeShip)
        {
            if (JoystickManager.NumberOfJoysticks > 1)
            {
                mainMenuRoot.Stage = MenuStages.Players;
            }
            else
            {
                ExecuteCommand<int>(mainMenuRoot.CustomizePlayerShip, 1);
            }
        }
        else
            mainMenuRoot.Stage = menuStage;
    }

    public override void Quit(MainMenuRootViewModel mainMenuRoot)
    {
        Application.Quit();
    }

    public override void CustomizePlayerShip(MainMenuRootViewModel mainMenuRoot, int playerNumber)
    {
        base.CustomizePlayerShip(mainMenuRoot, playerNumber);

        mainMenuRoot.Stage = MenuStages.CustomizeShip;

        ExecuteCommand<int>(ShipCustomization.LoadPlayerCustomization, playerNumber);
    }
    #endregion
}

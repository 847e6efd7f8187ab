/*
 * Pause and game-over popup that freezes gameplay by setting Time.timeScale to 0 in Start and sets
 * it back to 1 before it resumes, reloads the current scene, or loads the scene chosen on the
 * required LoadLevel component. Show creates the popup and writes its title from the state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (LoadLevel))]
public class GameStopMenu : BasePopup
{
    public enum MenuState
    {
        Pause,
        GameOver
    }

    public Text Title;

    public static void Show<G>(MenuState menuState)
        where G : GameStopMenu
    {
        var menu = CreatePopup<G>();

        // With no Title assigned, the first child Text found is used instead.
        if(!menu.Title)
            menu.Title = menu.GetComponentInChildren<Text>();

        switch(menuState)
        {
            case MenuState.Pause:
                menu.Title.text = "Pause";
                break;
            case MenuState.GameOver:
                menu.Title.text = "Game Over";
                break;
            default:
                throw new ArgumentOutOfRangeException("menuState");
        }
    }

    protected virtual void Start()
    {
        // Pause when showing stop menu
        PauseGame();
    }

    protected virtual void PauseGame()
    {
        Time.timeScale = 0;
    }

    protected virtual void UnPause()
    {
        Time.timeScale = 1;
    }

    public virtual void Resume()
    {
        // Activize gameplay
        UnPause();

        // Turn off stop menu
        Dismiss();
    }

    public virtual void Retry()
    {
        // Time.timeScale is global and stays set across scene loads, so it is reset before
        // reloading.
        UnPause();
        Application.LoadLevel(Application.loadedLevelName);
    }

    public virtual void QuitToMenu()
    {
        UnPause();
        GetComponent<LoadLevel>().LoadSelectedLevel();
    }
}

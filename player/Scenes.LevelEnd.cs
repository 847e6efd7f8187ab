// The scene table's game-scene popups: pause, game over, stage completed and unlocked items, with the buttons and animation events the scene wires.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The game root's popups (hidden until its game state shows them) and the HUD's pause button.</summary>
    private static void Popups(GameRootView root, Transform canvas)
    {
        Button("PauseButton", canvas, root.ExecutePauseGame);

        var pause = root.PauseMenuView = Popup<PauseMenuView>("PauseMenu", canvas);
        pause.LevelLabel = Add<Text>("Level", pause.transform);
        Button("ResumeButton", pause.transform, pause.Hide);
        Button("QuitButton", pause.transform, pause.Quit);

        root.GameOverView = GameOver("GameOver", canvas, true);
        if (!root._IsPartyMode)
        {
            // The single-player game's "won" popup is a game-over view titled "STAGE COMPLETED!".
            var won = GameOver("StageCompleted", canvas, false);
            Button("ContinueButton", won.transform, won.ExecuteStartNextLevel);
            root.GameWonView = won;
        }
        else
            root.GameWonView = PartyWon(canvas);

        var unlock = Popup<UnlockedItemsView>("UnlockedItems", canvas);
        unlock._UnlockedItemsContainer = Add<RectTransform>("Items", unlock.transform);
        ShareButtons(unlock.Share = Add<RectTransform>("Share", unlock.transform));
        Button("ContinueButton", unlock.transform, unlock.Hide);
        Button("QuitButton", unlock.transform, unlock.Quit);
        root.UnlockView = unlock;
    }

    /// <summary>A popup, inactive until shown; its animator's show/hide clip ends in OnAnimationEdge.</summary>
    private static T Popup<T>(string name, Transform canvas) where T : PauseMenuView
    {
        var view = Add<T>(name, canvas);
        OnAnimation(view.gameObject.AddComponent<Animator>(), "IsShown", view.OnAnimationEdge);
        view.gameObject.SetActive(false);
        return view;
    }

    private static GameOverView GameOver(string name, Transform canvas, bool retry)
    {
        var view = Popup<GameOverView>(name, canvas);
        var t = view.transform;
        view.TitleLabel = Add<Text>("Title", t);
        view.LevelsCompletedLabel = Add<Text>("LevelsCompleted", t);
        view.EnemiesKilledLabel = Add<Text>("EnemiesKilled", t);
        view.CurrencyCollectedLabel = Add<Text>("CurrencyCollected", t);
        view.ComboBonusLabel = Add<Text>("ComboBonus", Object("ComboBonusRow", t).transform);
        view.RetryButton = Button("RetryButton", t);
        view.RetryButtonText = view.RetryButton.GetComponentInChildren<Text>(true);
        view.RetryVideoImage = Add<Image>("Video", view.RetryButton.transform);
        view.RetryToolTip = Add<RectTransform>("ToolTip", view.RetryButton.transform);
        view.RetryButton.gameObject.SetActive(retry);
        view.ReplayButton = Button("ReplayButton", t);
        view.Share = Add<RectTransform>("Share", t);
        ShareButtons(view.Share);
        Button("QuitButton", t, view.Quit);
        // Active in the scene: its Start (which hides the replay button) runs at load, and the game's first state hides it.
        view.gameObject.SetActive(true);
        return view;
    }

    /// <summary>The party match's end: the winner, a kills row per player (the row prefab's labels and animator), replay and quit.</summary>
    private static GameWonView PartyWon(Transform canvas)
    {
        var row = Resources.Load<GameObject>("PlayerKillsRow");
        if (row.GetComponents<PlayerKillsRow>().Length == 0)
        {
            var kills = row.AddComponent<PlayerKillsRow>();
            kills.PlayerLabel = Part<Text>("PlayerLabel", row.transform);
            kills.KillsLabel = Part<Text>("KillsLabel", row.transform);
            kills.Animator = row.AddComponent<Animator>();
        }
        var view = Popup<GameWonView>("GameWon", canvas);
        view.LevelLabel = Add<Text>("Level", view.transform);
        view.WinnerLabel = Add<Text>("Winner", view.transform);
        view.PlayerKills = Add<VerticalLayoutGroup>("PlayerKills", view.transform);
        view.ReplayButton = Button("ReplayButton", view.transform);
        Button("QuitButton", view.transform, view.Quit);
        return view;
    }
}

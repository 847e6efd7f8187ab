/*
 * Fills the level list once game data arrives and routes a level's start request. InitLevels
 * builds the list the first time; later calls only clear the between-stages flag. Each level's
 * StartLevel command calls LoadAndStartLevel. That method either hands the level to the main
 * menu's start, or shows a trial-ended pop-up whose action retries the same start.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class LevelsRootController : LevelsRootControllerBase 
{
    public const int LEVELS_AHEAD_OF_CURRENT = 100;
    /// <summary>
    /// Set only when the deferred build finishes, so calls made before then request the build
    /// again.
    /// </summary>
    private bool isLevelsInitialized;

    public LevelsRootController()
    {

    }

    public override void InitializeLevelsRoot(LevelsRootViewModel levelsRoot)
    {

    }

    public override void InitLevels(LevelsRootViewModel levelsRoot)
    {
        if (!isLevelsInitialized)
        {
            ThisObvador.Instance.DoWhenGotGameData(this, InitWorldsAndLevels, false);

        }
        else
        {
            MainMenuRoot.IsBetweenStages = false;
        }
    }

    void InitWorldsAndLevels(ThisGameDataModel gameData)
    {
        // Clearing first means a repeated build replaces the list instead of adding duplicates.
        LevelsRoot.Levels.Clear();
        var level = gameData.LoggedInUser.UserData.CurrentLevel;
        // With current level 5, levels 1 through 104 are added.
        for (int i = 1; i < (level + LEVELS_AHEAD_OF_CURRENT); i++)
        {
			AddLevel(i);
        }

        isLevelsInitialized = true;
	    MainMenuRoot.IsBetweenStages = false;
	}

    private void AddLevel(int levelNumber)
    {
	    LevelViewModel level = new LevelViewModel(new LevelController(), true);

	    level.LevelNumber = levelNumber;

	    ViewBindings.BindCommandExecuted(level, level.StartLevel, delegate
		{
			// Each level captures its own levelNumber, so its command starts that level.
			LoadAndStartLevel(LevelsRoot, levelNumber);
		});

	    LevelsRoot.Levels.Add(level);

	}


    public override void LoadAndStartLevel(LevelsRootViewModel levelsRoot, int levelNumber)
    {
	    base.LoadAndStartLevel(levelsRoot, levelNumber);
	    ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
	    {
		    if (ThisObvador.Instance.CanStartLevel(levelNumber))
		    {
			    MainMenuSceneManager mainMenuSceneManager = GameManager.ActiveSceneManager as MainMenuSceneManager;
			    if (mainMenuSceneManager != null)
			    {
				    // The level number is stored on the transition before StartLevel runs. If the
				    // active manager is of another type, only an error is logged and StartLevel
				    // still runs.
				    mainMenuSceneManager._StartLevelTransition.LevelNumber = levelNumber;
			    }
			    else
			    {
				    Debug.LogError($"{nameof(GameManager)}.{nameof(GameManager.ActiveSceneManager)} is not a {typeof(MainMenuSceneManager).Name}");
			    }

			    ExecuteCommand(MainMenuRoot.StartLevel);
		    }
		    else if (ThisObvador.Instance.IsFreemiumPurchaseNeeded(levelNumber))
		    {
			    // The pop-up's action re-runs the whole check. If neither condition holds, nothing
			    // happens.
			    FreemiumTrialEndedPopUp.Show(() => LoadAndStartLevel(levelsRoot, levelNumber), null, false);
		    }
	    });
    }
}

/*
 * Button that opens its MenuStage on click. For CustomizeShip, a first-time player (current level
 * at most 1, no configured joysticks) is sent straight into level 1 instead.
 */
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MenuButton : MenuButtonViewBase {
	public MenuStages MenuStage;

	[Header("The bottom button will be ignored")]
	public JoystickButton MappedJoystickButton = JoystickButton.Bottom;

	MainMenuSceneManager mainMenuSceneManager;
	private MainMenuSceneManager MainMenuSceneManager {
		// Cached on first use. The value is null when the active scene manager is not a
		// MainMenuSceneManager.
		get { return mainMenuSceneManager ?? (mainMenuSceneManager = GameManager.ActiveSceneManager as MainMenuSceneManager); }
	}

	public override void Start() {
		base.Start();

		Button button = GetComponent<Button>();

		if (MenuStage == MenuStages.CustomizeShip) {
			button.onClick.AddListener(ShowMenuOrStartGame);
		} else {
			// MenuStage is read at click time, so changing it later changes the target.
			button.onClick.AddListener(() => ExecuteShowMenu(MenuStage));
		}
	}

	private void ShowMenuOrStartGame() {
		ThisObvador.Instance.DoWhenGotGameData(this, gameData => {
			if (gameData.LoggedInUser.UserData.CurrentLevel <= 1 && !JoystickManager.AreJoysticksExistAndConfigured) {
				MainMenuSceneManager._StartLevelTransition.LevelNumber = 1;
				MainMenuSceneManager.StartLevel();
			} else {
				ExecuteShowMenu(MenuStage);
			}
		});
	}
}

/*
 * One menu screen per stage. On every stage change, each item shows itself only if the stage
 * matches, and registers as the active back-button handler while shown. Back goes to BackStage, or
 * offers to quit from the main menu, and does nothing while any popup message exists.
 */
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using UnityEngine;
using UnityEngine.UI;

public class MenuItemView : MenuItemViewViewBase, IActiveBackButtonHandler {
	public MenuStages Stage;
	public MenuStages BackStage;
	public Button MainButton;
	public Animator Animator;

	public bool AllowBackButton = true;

	public override void StageChanged(MenuStages menuStage) {
		bool isShown = menuStage == Stage;

		try {
			gameObject.SetActive(isShown);

			if (isShown && AllowBackButton) {
				BackButtonManager.Instance.SetActiveBackButtonHandler(this);
			} else {
				BackButtonManager.Instance.RemoveActiveBackButtonHandler(this);
			}

			if (Animator) {
				if (isShown) {
					Animator.SetTrigger("Start");
				}
			}

			if (menuStage == MenuStages.Main) {
				// Returning to the main menu resets the level streak.
				GameSessionStats.LevelStreak = 0;
			}
		} catch (System.Exception e) {
            Debug.Log("<color=red>" + e.Message + "</color>");
		}
	}

	public void HandleBackButton() {
		PopUpMessage[] popUpMessage = FindObjectsOfType<PopUpMessage>();
		if (popUpMessage.Length == 0) {
			if (Stage == MenuStages.Main) {
				QuitGamePopUp.ShowQuitPopUp(() => {
					// When the popup calls back, this item re-registers as the active back-button
					// handler.
					BackButtonManager.Instance.RemoveActiveBackButtonHandler(this);
					BackButtonManager.Instance.SetActiveBackButtonHandler(this);
				});
			} else {
				MenuStages menuStage = BackStage;
				// A shop opened from the Play stage returns to Main rather than to BackStage.
				if (Stage == MenuStages.Shop && MainMenuRoot.StageProperty.LastValue != null && (MenuStages)MainMenuRoot.StageProperty.LastValue == MenuStages.Play) {
					menuStage = MenuStages.Main;
				}

				ExecuteShowMenu(menuStage);
			}
		}
	}

	public void SelectMenuMainButton() {
		if (MainButton && JoystickManager.AreJoysticksExistAndConfigured) {
			UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager => joyManager.Select(MainButton.gameObject));
		}
	}

	public void ShowOtherGames() {
		if (!JoystickManager.AreJoysticksExistAndConfigured) {
			FireLinerCrossPromotionPopUp.ShowOtherGames(false);
		}
	}

	public void GoToShop() {
		this.ExecuteCommand(MainMenuRoot.ShowMenu, MenuStages.Shop);
	}
}

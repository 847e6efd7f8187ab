/*
 * Play button panel. Once game data arrives, it hides the single-player and party-mode buttons for
 * a first-time player (current level at most 1, no configured joysticks). ShowOrSkip then starts
 * level 1 directly for such a player, once; otherwise it turns on navigation for the two buttons.
 * The sound methods play the button's show and hide clips.
 */
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonView : PlayButtonViewViewBase {
	private bool isFirstTime;

	public Button SinglePlayerButton;
	public Button PartyModeButton;

	private MainMenuSceneManager mainMenuSceneManager;
	private MainMenuSceneManager MainMenuSceneManager {
		get { return mainMenuSceneManager ?? (mainMenuSceneManager = GameManager.ActiveSceneManager as MainMenuSceneManager); }
	}

	public override void Start() {
		base.Start();

		ThisObvador.Instance.DoWhenGotGameData(this, gameData => {
			isFirstTime = gameData.LoggedInUser.UserData.CurrentLevel <= 1 && !JoystickManager.AreJoysticksExistAndConfigured;

			SinglePlayerButton.gameObject.SetActive(!isFirstTime);
			PartyModeButton.gameObject.SetActive(!isFirstTime);
		}, false);
	}

	public void ShowOrSkip() {
		if (isFirstTime) {
			// The flag is cleared first, so a second call takes the navigation branch.
			isFirstTime = false;
			MainMenuSceneManager._StartLevelTransition.LevelNumber = 1;
			MainMenuSceneManager.StartLevel();
		} else {
			SetButtonsNavigation(true);
		}
	}

	public void DisableButtonsNavigation() {
		SetButtonsNavigation(false);
	}

	private void SetButtonsNavigation(bool isAvailable) {
		SinglePlayerButton.SetNavigation(isAvailable);
		PartyModeButton.SetNavigation(isAvailable);
	}

	public void PlayShowSound() {
		AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.PlayButton);
	}

	public void PlayHideSound() {
		AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.PlayButtonReverse);
	}
}

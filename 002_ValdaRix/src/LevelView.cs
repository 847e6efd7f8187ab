/*
 * Colours and enables one level button relative to the user's current level. It refreshes on
 * Start, on each enable and whenever LevelNumber changes. A level number of 0 or below leaves the
 * view untouched.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class LevelView : LevelViewViewBase {
	public Image LevelImage;
	public Image LockImage;
	public Button LevelButton;
	public Text LevelNumberLabel;
	public Text TextLabel;
	public Color LockedColor;
	public Color CurrentColor;
	public Color CompletedColor;
	public AutoFocuser AutoFocuser;

	public override void LevelNumberChanged(int levelNumber) {
		base.LevelNumberChanged(levelNumber);
		UpdateView(levelNumber);
	}
	
	public override void Start() {
		base.Start();

		transform.localScale = Vector3.one;
		UpdateView(Level.LevelNumber);
	}

	public override void OnEnable() {
		base.OnEnable();
		UpdateView(Level.LevelNumber);
	}

	private void UpdateView(int levelNumber) {
		if (levelNumber > 0) {
			LevelNumberLabel.text = levelNumber.ToString();
			ThisObvador.Instance.DoWhenGotGameData(this, (gameData) => {
				AutoFocuser.enabled = levelNumber == gameData.LoggedInUser.UserData.CurrentLevel;
				// Only the current level and the three below it are clickable: with current level
				// 10, that is levels 7 to 10. Levels 7 to 9 get CompletedColor and level 10 gets
				// CurrentColor, while both lower and higher levels get LockedColor.
				bool isInteractable = levelNumber <= gameData.LoggedInUser.UserData.CurrentLevel && levelNumber >= gameData.LoggedInUser.UserData.CurrentLevel - 3;
				LevelButton.interactable = isInteractable;
				Color currentColor = isInteractable && levelNumber < gameData.LoggedInUser.UserData.CurrentLevel ? CompletedColor : levelNumber == gameData.LoggedInUser.UserData.CurrentLevel ? CurrentColor : LockedColor;
				TextLabel.color = currentColor;
				LevelImage.color = currentColor;
				LevelNumberLabel.color = currentColor;
			});
		}
	}
}

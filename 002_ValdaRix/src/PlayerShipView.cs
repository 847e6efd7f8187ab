/// <summary>
/// Each frame, a right-stick click from this view's player (only player numbers above zero)
/// triggers ExecuteSelect. Each game-data update keeps the buy button interactable and labelled
/// CUSTOMIZE.
/// </summary>
public class PlayerShipView : PlayerShipViewViewBase {
	public override void Update() {
		base.Update();

		if (PlayerNumber > 0 && JoystickManager.IsJoystickButtonPressed(PlayerNumber, JoystickButton.RightStick, PressType.Click)) {
			ExecuteSelect();
		}
	}

	public override void UpdateVisibilityByGameData(ThisGameDataModel gameData) {
		base.UpdateVisibilityByGameData(gameData);

		IsBuyButtonInteractable = true;
		ButtonText.text = "CUSTOMIZE";
	}
}

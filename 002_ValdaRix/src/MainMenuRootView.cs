/*
 * On Awake, hides every other menu item, keeps the main menu active and shows the stage loading
 * view.
 */
using UnityEngine;

public class MainMenuRootView : MainMenuRootViewViewBase {
	public StageLoadView StageLoadView;
	public MenuItemView MainMenu;
	public MenuItemView[] OtherMenuItems;

	public override void Awake() {
		base.Awake();

		SetMenuItemsState(false);
		StageLoadView.gameObject.SetActive(true);
	}

	private void SetMenuItemsState(bool isActive) {
		// The main menu stays active whatever the argument is.
		MainMenu.gameObject.SetActive(true);

		foreach (MenuItemView menuItemView in OtherMenuItems) {
			menuItemView.gameObject.SetActive(isActive);
		}
	}
}

/*
 * Slot GUI view that shows the weapon's display name, or -EMPTY- for a missing weapon or model. An
 * available slot enables Select and hides Buy. An unavailable one disables Select and shows Buy,
 * wired to the Buy command.
 */
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeaponSlotGuiView : WeaponSlotGuiViewViewBase {
    public Button SelectButton;
    public Text WeaponTitle;
    public Button BuyButton;

    public override void WeaponChanged(WeaponViewModel weapon)
    {
      base.WeaponChanged(weapon);
      this.WeaponTitle.text = weapon == null || weapon.WeaponModel == null ? "-EMPTY-" : weapon.WeaponModel.DisplayName;
    }

    public override void IsAvailableChanged(bool isAvailable)
    {
      base.IsAvailableChanged(isAvailable);
      this.SelectButton.interactable = isAvailable;
      this.BuyButton.gameObject.SetActive(!isAvailable);
      // Listeners are cleared before the buy handler is added, so repeated unavailable
      // notifications never stack several ExecuteBuy handlers.
      this.BuyButton.onClick.RemoveAllListeners();
      if (isAvailable)
        return;
      this.BuyButton.onClick.AddListener(new UnityAction(this.ExecuteBuy));
    }

}

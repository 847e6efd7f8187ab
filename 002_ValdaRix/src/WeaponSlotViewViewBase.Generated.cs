/*
 * Slot view base that, when its inspector toggle is on, binds WeaponChanged to the slot's Weapon
 * property in Bind. WeaponSlotView overrides that handler to swap weapon views.
 */
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlotViewViewBase : WeaponSlotViewBase {
    [UFToggleGroup("Weapon")][HideInInspector]
    public bool _BindWeapon = true;

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<WeaponSlotController>(null, false));
    }
    public virtual void WeaponChanged(WeaponViewModel value) {
    }

    public override void Bind() {
        base.Bind();
        if (_BindWeapon) {
            this.BindProperty<WeaponViewModel>(WeaponSlot.WeaponProperty, WeaponChanged, true);
        }
    }
}

/*
 * Adds Weapon and IsAvailable bindings to the slot view base. Bind subscribes the two virtual
 * change handlers to the slot model's properties, each under its own inspector toggle. Subclasses
 * react to changes by overriding WeaponChanged or IsAvailableChanged.
 */
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlotGuiViewViewBase : WeaponSlotViewBase {
    [UFToggleGroup("Weapon")][HideInInspector]
    public bool _BindWeapon = true;
    [UFRequireInstanceMethod("IsAvailableChanged")]
    [UFToggleGroup("IsAvailable")][HideInInspector]
    public bool _BindIsAvailable = true;

    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<WeaponSlotController>(null, false));
    }
    public virtual void WeaponChanged(WeaponViewModel value) {
    }
    public virtual void IsAvailableChanged(bool value) {
    }

    public override void Bind() {
        base.Bind();
        // With a toggle switched off its handler is never subscribed, so an override of it never
        // runs.
        if (_BindWeapon) {
            this.BindProperty<WeaponViewModel>(WeaponSlot.WeaponProperty, WeaponChanged, true);
        }
        if (_BindIsAvailable) {
            this.BindProperty<bool>(WeaponSlot.IsAvailableProperty, IsAvailableChanged, true);
        }
    }
}

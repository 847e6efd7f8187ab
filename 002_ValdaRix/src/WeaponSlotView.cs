using UFrame.MVVM;
using UnityEngine;

// Custom C# code should go inside this file: this file is not automatically re-generated
public class WeaponSlotView : WeaponSlotViewViewBase {
    protected ViewBase weaponView;

    public override void WeaponChanged(WeaponViewModel weapon)
    {
      base.WeaponChanged(weapon);

      // The old weapon view goes back to the pool under the previous weapon's name, read before
      // the new one takes effect.
      if (this.weaponView && this.weaponView.gameObject)
        ObjectPooler.Instance.PoolObject(WeaponSlot.Weapon.WeaponModel.WeaponName, weaponView.gameObject, null);

      // A null weapon leaves the slot without a view.
      if (weapon != null)
        weaponView = transform.InstantiateViewOrGetFromPool(weapon.WeaponModel.WeaponName, weapon);
    }

}

using uFrame.MVVM;
using UnityEngine;

// Custom C# code should go inside this file: this file is not automatically re-generated
public class WeaponSlotView : WeaponSlotViewViewBase {
    protected ViewBase weaponView;

    public override void WeaponChanged(WeaponViewModel weapon)
    {
      base.WeaponChanged(weapon);

      // The old weapon view goes back to the pool under its own object's name, the previous
      // weapon's, as the slot already holds the new one.
      if (this.weaponView && this.weaponView.gameObject)
        ObjectPooler.Instance.PoolObject(weaponView.gameObject, null);

      // A null weapon leaves the slot without a view.
      if (weapon != null)
        weaponView = transform.InstantiateViewOrGetFromPool(weapon.WeaponModel.WeaponName, weapon);
    }

}

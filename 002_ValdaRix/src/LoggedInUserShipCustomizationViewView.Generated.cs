/*
 * Ship customization view that runs the LoadPlayerCustomization command with argument 1 on its
 * first real enable.
 */
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoggedInUserShipCustomizationView : LoggedInUserShipCustomizationViewViewBase {
    
    protected override void OnFirstRealEnable()
    {
      base.OnFirstRealEnable();
      this.ExecuteLoadPlayerCustomization(1);
    }
}

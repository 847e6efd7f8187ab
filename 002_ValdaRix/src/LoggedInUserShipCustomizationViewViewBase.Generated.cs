/*
 * Ship customization view whose self-created model comes from the container's
 * ShipCustomizationController; Bind adds nothing to ShipCustomizationView's own bindings.
 */
using uFrame.MVVM;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoggedInUserShipCustomizationViewViewBase : ShipCustomizationView {
    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<ShipCustomizationController>(null, false));
    }
    public override void Bind() {
        base.Bind();
    }
}

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class DisableMobileHover : MonoBehaviour {
    public bool AffectEditor;

    protected void Start() {
        // Runs only without configured joysticks, and in the editor only when AffectEditor is set.
        if (!JoystickManager.AreJoysticksExistAndConfigured) {
            if (!Application.isEditor || AffectEditor) {
                var selectable = GetComponent<Selectable>();

                var buttonColor = selectable.colors;
                buttonColor.highlightedColor = Color.white; // make sure that highlight color is solid: not using alpha value
                // colors is a struct copy, so the change applies only once assigned back.
                selectable.colors = buttonColor;

                selectable.animationTriggers.highlightedTrigger = selectable.animationTriggers.normalTrigger; // revert to normal animation on "highlight" state
            }
        }
    }

    public void OnShowAnimationEnd() {
    }
}

/*
 * On Awake, deactivates its object when joystick presence mismatches AreEnabled: true hides it
 * with joysticks configured, false hides it without.
 */
using UnityEngine;

public class DisableWhenJoysticks : MonoBehaviour {
    public bool AreEnabled = true;

    protected void Awake() {
        if (AreEnabled && JoystickManager.AreJoysticksExistAndConfigured) {
            gameObject.SetActive(false);
        }
        else if (!AreEnabled && !JoystickManager.AreJoysticksExistAndConfigured) {
            gameObject.SetActive(false);
        }
    }
}

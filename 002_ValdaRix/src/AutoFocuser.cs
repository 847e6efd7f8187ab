using UnityEngine;
using UnityEngine.EventSystems;
using ValdaRix.Singletons;

/// <summary>
/// With joysticks, gives its object the joystick focus whenever it is enabled, remembering what
/// had the focus before so that it can be given back.
/// </summary>
public class AutoFocuser : MonoBehaviour
{
    public GameObject PreviouslySelected { get; private set; }

    protected void OnEnable()
    {
        Focus();
    }

    public void Focus()
    {
        if (JoystickManager.AreJoysticksExistAndConfigured)
        {
            this.DoWithSceneInstance<JoystickManager>(joyManager =>
            {
                var selected = EventSystem.current.currentSelectedGameObject;
                if (selected != gameObject)
                {
                    PreviouslySelected = selected;
                }

                joyManager.Select(gameObject);
            });
        }
    }
}

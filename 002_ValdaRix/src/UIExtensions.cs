using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UIExtensions
{
    /// <summary>
    /// Joystick navigation reaches the selectable (automatic) when on and skips it when off.
    /// </summary>
    public static void SetNavigation(this Selectable selectable, bool isOn = true)
    {
        var navigation = selectable.navigation;
        navigation.mode = isOn ? Navigation.Mode.Automatic : Navigation.Mode.None;
        selectable.navigation = navigation;
    }

    public static void AddListener(this Component component, EventTriggerType eventType, UnityAction<PointerEventData> action)
    {
        component.gameObject.AddListener(eventType, action);
    }

    /// <summary>
    /// Adds an entry for the pointer event to the object's EventTrigger, adding the trigger when
    /// the object has none.
    /// </summary>
    public static void AddListener(this GameObject gameObject, EventTriggerType eventType, UnityAction<PointerEventData> action)
    {
        var trigger = gameObject.GetComponent<EventTrigger>();
        if (!trigger)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }

        var entry = new EventTrigger.Entry { eventID = eventType };
        entry.callback.AddListener(eventData => action((PointerEventData)eventData));
        trigger.triggers.Add(entry);
    }
}

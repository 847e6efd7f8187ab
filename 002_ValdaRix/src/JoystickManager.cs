using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Gamepad input per player, where player n is the n-th connected joystick, read from Unity's
/// input: buttons are named "Joystick&lt;player&gt;&lt;JoystickButton&gt;" (e.g. "Joystick1Bottom") and
/// the left stick's axes "Joystick&lt;player&gt;X" and "Joystick&lt;player&gt;Y". The scene's instance
/// also reports the UI selection that joystick navigation moves.
/// </summary>
public class JoystickManager : MonoBehaviour
{
    /// <summary>
    /// The buttons of the ship's consumable slots, in slot order.
    /// </summary>
    public static readonly JoystickButton[] WeaponButtons = { JoystickButton.Right, JoystickButton.Left, JoystickButton.Top };

    /// <summary>
    /// The number of players: one per connected joystick, and the one touch-screen player when
    /// none is connected.
    /// </summary>
    public static int NumberOfJoysticks
    {
        get { return Mathf.Max(1, ConnectedJoysticks); }
    }

    public static bool AreJoysticksExistAndConfigured
    {
        get { return ConnectedJoysticks > 0; }
    }

    private static int ConnectedJoysticks
    {
        get { return Input.GetJoystickNames().Count(joystickName => !string.IsNullOrEmpty(joystickName)); }
    }

    public event Action<GameObject> OnSelected;

    private GameObject lastSelected;

    public static bool IsJoystickButtonPressed(int player, JoystickButton button, PressType pressType)
    {
        var buttonName = "Joystick" + player + button;
        switch (pressType)
        {
            case PressType.Click:
                return Input.GetButtonDown(buttonName);
            case PressType.PressAndHold:
                return Input.GetButton(buttonName);
            case PressType.Release:
                return Input.GetButtonUp(buttonName);
            default:
                throw new ArgumentOutOfRangeException("pressType");
        }
    }

    public static bool IsAnyonePressingButton(JoystickButton button, PressType pressType)
    {
        for (var player = 1; player <= NumberOfJoysticks; player++)
        {
            if (IsJoystickButtonPressed(player, button, pressType))
            {
                return true;
            }
        }

        return false;
    }

    public static float GetJoystickLeftInput(JoystickAxis axis, int player)
    {
        return Input.GetAxis("Joystick" + player + axis);
    }

    public void Select(GameObject selectable)
    {
        EventSystem.current.SetSelectedGameObject(selectable);
        NotifySelected();
    }

    /// <summary>
    /// When nothing active is selected, selects the first selectable that navigation reaches.
    /// </summary>
    public void SelectFirstSelectableIfNone()
    {
        var selected = EventSystem.current.currentSelectedGameObject;
        if (!selected || !selected.activeInHierarchy)
        {
            var first = EventSystem.current.GetFirstSelectableObject();
            if (first)
            {
                Select(first.gameObject);
            }
        }
    }

    /// <summary>
    /// Navigation moves the selection without Select, so each change is caught here too.
    /// </summary>
    protected void Update()
    {
        if (EventSystem.current && EventSystem.current.currentSelectedGameObject != lastSelected)
        {
            NotifySelected();
        }
    }

    private void NotifySelected()
    {
        lastSelected = EventSystem.current.currentSelectedGameObject;
        if (lastSelected && OnSelected != null)
        {
            OnSelected(lastSelected);
        }
    }
}

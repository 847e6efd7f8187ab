/*
 * Subclass of VirtualJoystick that adds no members of its own, only a distinct type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MovementJoystick : VirtualJoystick {
}

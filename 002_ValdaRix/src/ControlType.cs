/// <summary>
/// Two control schemes; by declaration order, GamePad is 0 and VirtualJoystick is 1.
/// </summary>
public enum ControlType
{
    GamePad,
    VirtualJoystick
}

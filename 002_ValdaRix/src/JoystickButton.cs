/// <summary>
/// Gamepad buttons; each name ends an input button name, as in Joystick1Bottom.
/// </summary>
public enum JoystickButton
{
    Bottom,
    Top,
    Left,
    Right,
    RightStick,
    TopRightShoulder
}

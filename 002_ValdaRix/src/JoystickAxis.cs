/// <summary>
/// Left-stick axis; its name ends the input axis name, as in Joystick1X.
/// </summary>
public enum JoystickAxis
{
    X,
    Y
}

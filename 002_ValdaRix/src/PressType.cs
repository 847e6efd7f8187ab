/// <summary>
/// How a button counts as pressed: went down this frame, is held, or was released.
/// </summary>
public enum PressType
{
    Click,
    PressAndHold,
    Release
}

using UnityEngine;

/// <summary>
/// Inspector: the field is picked from a drop-down of the options.
/// </summary>
public class PopupAttribute : PropertyAttribute
{
    public readonly object[] Options;

    public PopupAttribute(params object[] options)
    {
        Options = options;
    }
}

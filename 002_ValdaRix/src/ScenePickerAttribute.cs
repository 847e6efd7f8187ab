using UnityEngine;

/// <summary>
/// Inspector: the string field is picked from the scenes in the build.
/// </summary>
public class ScenePickerAttribute : PropertyAttribute
{
}
